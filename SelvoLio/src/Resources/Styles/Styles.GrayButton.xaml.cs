/*
 * Builds a Button style with two-value bindings for background, border and text color, plus fixed
 * or keyed font, padding and margin. Keys resolve through GetStaticResource when CreateButtonStyle
 * runs, so each referenced key must already exist by then or the call throws.
 */
using global::System.Collections.Generic;

using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private global::Microsoft.Maui.Controls.Style CreateButtonStyle()
		{
			global::Microsoft.Maui.Controls.Style localStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));

			// The same two gray resources also feed the border, so border and fill match; a
			// missing key throws KeyNotFoundException.
			BindingBase appThemeBinding = AppThemeValue.Binding(GetStaticResource("Gray200"), GetStaticResource("Gray600"));
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = appThemeBinding });

			// Unlike the other colors, these are literal strings rather than resource lookups.
			BindingBase appThemeBinding_1 = AppThemeValue.Binding("Black", "White");
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = appThemeBinding_1 });

			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty, Value = 8 });
			// The 1d literal keeps the value a double, matching BorderWidth's type.
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty, Value = 1d });

			BindingBase appThemeBinding_2 = AppThemeValue.Binding(GetStaticResource("Gray200"), GetStaticResource("Gray600"));
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty, Value = appThemeBinding_2 });

			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty, Value = GetStaticResource("FontSizeMedium") });
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty, Value = GetStaticResource("DefaultFontFamily") });
			// Two-argument Thickness gives 10 left and right, 5 top and bottom.
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(10, 5) });
			localStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(4, 0, 4, 0) });

			return localStyle;
		}

		private object GetStaticResource(string key)
		{
			// A local entry wins over an application entry with the same key.
			if (this.TryGetValue(key, out object value))
				return value;
			// Before an application exists, Application.Current is null, so only this dictionary
			// is searched.
			if (global::Microsoft.Maui.Controls.Application.Current != null
				&& global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
		}
	}
}
