/*
 * Builds three MAUI styles in code: a bold, centred title label, a centred body label and a
 * rounded card border. Each call returns a new Style object, so callers that want one shared style
 * must keep the result themselves. The title and body methods depend only on the font sizes passed
 * in. The card method reads colours from this view's Resources, so those keys must already be
 * loaded when it is called.
 */
namespace SelvoLio.Views;

public partial class UserSelectOverlayView : global::Microsoft.Maui.Controls.ContentView
{
	private global::Microsoft.Maui.Controls.Style CreateTitleLabelStyle(double fontSizeMedium, double fontSizeLarge)
	{
		return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
		{
			Setters =
			{
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
					Value = "NunitoRegular"
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
					Value = (double)new global::Microsoft.Maui.Controls.OnIdiom<double>
					{
						Default = fontSizeLarge,
						Phone = fontSizeMedium,
						Tablet = fontSizeLarge
					}
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
					Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center
				}
			}
		};
	}

	private global::Microsoft.Maui.Controls.Style CreateBodyLabelStyle(double fontSizeMedium)
	{
		return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label))
		{
			Setters =
			{
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
					Value = "OpenSansRegular"
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
					Value = fontSizeMedium
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.View.MarginProperty,
					Value = new global::Microsoft.Maui.Thickness(0, 10)
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
					Value = global::Microsoft.Maui.TextAlignment.Center
				}
			}
		};
	}

	private global::Microsoft.Maui.Controls.Style CreateCardBorderStyle()
	{
		return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border))
		{
			Setters =
			{
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
						// Each key must exist in Resources or a merged dictionary and hold a
						// Color. A missing key makes the indexer throw, and a value of another
						// type makes the cast throw.
						Light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"],
						Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"]
					})
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
					Value = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle
					{
						CornerRadius = new global::Microsoft.Maui.CornerRadius(8)
					}
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.View.MarginProperty,
					Value = new global::Microsoft.Maui.Thickness(0, 0)
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
					Value = 0d
				},
				new global::Microsoft.Maui.Controls.Setter
				{
					Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
					Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
						// The card background flips between White and Black with the app theme.
						Light = (global::Microsoft.Maui.Graphics.Color)Resources["White"],
						Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Black"]
					})
				}
			}
		};
	}
}
