using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
#if WINDOWS
using WinRT;
#endif

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary {
		private sealed partial class StyleBuilder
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
					Value = AppThemeValue.Binding(FindResource("Gray200"), FindResource("Gray700"))
				});
				style.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = AppThemeValue.Binding(FindResource("Gray025"), FindResource("Gray950"))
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

		}
    }
}
