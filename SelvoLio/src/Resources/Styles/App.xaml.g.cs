using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary
	{
		private sealed partial class StyleBuilder
		{
			internal object CreateFormBorderStyle()
			{
				var borderStyle = new Style(typeof(Border));

				borderStyle.Setters.Add(new Setter
				{
					Property = Border.StrokeProperty,
					Value = AppThemeValue.Binding(FindStaticResource("Gray200"), FindStaticResource("Gray200"))
				});
				borderStyle.Setters.Add(new Setter
				{
					Property = Border.StrokeShapeProperty,
					Value = new RoundRectangle { CornerRadius = new global::Microsoft.Maui.CornerRadius(8) }
				});
				borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0) });
				borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
				borderStyle.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = AppThemeValue.Binding(FindStaticResource("White"), FindStaticResource("Gray900"))
				});

				return borderStyle;
			}

			private object FindStaticResource(string key)
			{
				if (dictionary.TryGetValue(key, out var value))
					return value;
				if (Application.Current?.Resources.TryGetValue(key, out value) == true)
					return value;
				throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
			}
		}
	}
}
