/*
 * Builds MAUI Style objects for Border and BoxView controls by adding Setters one by one, with
 * colors chosen through AppThemeValue.Binding from two resource values. Every color is fetched by
 * key through GetResource, which looks in __root before the application's resources, so those keys
 * must already be defined when a Create method runs.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Storage;
using global::Microsoft.Maui.Graphics;
namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private sealed partial class StyleBuilder
		{
			internal object CreateBorderStyle()
			{
				var style = new Style(typeof(Border));
				style.Setters.Add(new Setter
				{
					Property = Border.StrokeProperty,
					Value = AppThemeValue.Binding(GetResource("Gray200"), GetResource("Gray200"))
				});
				// A single RoundRectangle with a 5-unit corner radius becomes the setter's value,
				// so every Border using this style gets that same shape object.
				var shape = new RoundRectangle();
				shape.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(5d));
				style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = shape });
				style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
				style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
				style.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = AppThemeValue.Binding(GetResource("White"), GetResource("Black"))
				});
				return style;
			}

			internal Style CreateBoxViewStyle()
			{
				var style = new Style(typeof(BoxView));
				style.Setters.Add(new Setter
				{
					Property = BoxView.ColorProperty,
					Value = AppThemeValue.Binding(GetResource("Gray950"), GetResource("Gray200"))
				});
				return style;
			}

			internal object CreateDividerStyle()
			{
				var style = new Style(typeof(BoxView));
				// A height of 1 turns the BoxView into a thin line, and its width is left to the
				// layout.
				style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
				style.Setters.Add(new Setter
				{
					Property = BoxView.ColorProperty,
					Value = AppThemeValue.Binding(GetResource("Gray200"), GetResource("Gray200"))
				});
				return style;
			}

			private object GetResource(string key)
			{
				object value;
				// A key found in __root wins over a same-named application resource, and a null
				// __root falls through to the application lookup.
				if (__root != null && __root.TryGetValue(key, out value))
				{
					return value;
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				{
					return value;
				}
				// When neither source holds the key, building the style throws instead of handing
				// a null color to the Setter.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
