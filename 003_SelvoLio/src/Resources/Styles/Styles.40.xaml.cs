using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using WinRT;

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
		private sealed partial class gr
		{
			internal object BuildCardBorderStyle()
			{
				var style = new Style(typeof(Border));
				style.Setters.Add(new Setter
				{
					Property = Border.PaddingProperty,
					Value = new OnIdiom<Thickness> { Default = new Thickness(16d, 10d), Phone = new Thickness(14d, 10d) }
				});
				style.Setters.Add(new Setter
				{
					Property = VisualElement.MinimumHeightRequestProperty,
					Value = new OnIdiom<double> { Default = 44d, Phone = 40d }
				});
				style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
				// The AppThemeBinding follows the active light or dark theme, so stroke and
				// background switch with it without rebuilding the style.
				style.Setters.Add(new Setter
				{
					Property = Border.StrokeProperty,
					Value = new AppThemeBinding { Light = FindResource("Gray200"), Dark = FindResource("Gray700") }
				});
				style.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = new AppThemeBinding { Light = FindResource("Gray025"), Dark = FindResource("Gray950") }
				});
				style.Setters.Add(new Setter
				{
					Property = Border.StrokeShapeProperty,
					Value = new RoundRectangle { CornerRadius = new CornerRadius(10d) }
				});
				return style;
			}

			internal object BuildCenteredLabelStyle()
			{
				var style = new Style(typeof(Label));
				// The idiom is read once, when the style is built, so the chosen font size stays
				// fixed for the style's lifetime, unlike the OnIdiom values in the card style.
				style.Setters.Add(new Setter
				{
					Property = Label.FontSizeProperty,
					Value = DeviceInfo.Current.Idiom == DeviceIdiom.Phone
						? FindResource("FontSizeNormal")
						: FindResource("FontSizeMedium")
				});
				style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
				style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
				// NoWrap keeps the text on one line; longer text is clipped.
				style.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.NoWrap });
				return style;
			}

			/// <summary>
			/// Looks the key up in __root first, so a local entry with the same key wins over the
			/// application-wide one. When neither holds the key, the application dictionary indexer
			/// throws.
			/// </summary>
			private object FindResource(string key)
			{
				if (__root.TryGetValue(key, out var value))
					return value;
				return Application.Current.Resources[key];
			}
		}
    }
}
