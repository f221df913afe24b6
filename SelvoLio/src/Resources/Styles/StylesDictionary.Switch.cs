/*
 * Builds a style for Switch controls whose colors come from named resources, most of them as light
 * and dark pairs. CreateSwitchStyle sets base colors, then adds a CommonStates visual state group;
 * ThemeResource resolves both keys through StaticResource before combining them, so every key must
 * already exist when the style is built.
 */
using global::System.Collections.Generic;
using global::Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private Style CreateSwitchStyle()
		{
			var style = new Style(typeof(Switch));

			style.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeResource("Primary", "White") });
			style.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = StaticResource("White") });

			var commonStates = new VisualStateGroup { Name = "CommonStates" };

			// Normal has no setters, so the base colors apply in it.
			commonStates.States.Add(new VisualState { Name = "Normal" });

			var disabled = new VisualState { Name = "Disabled" };
			disabled.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeResource("Gray300", "Gray600") });
			disabled.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeResource("Gray300", "Gray600") });
			commonStates.States.Add(disabled);

			var on = new VisualState { Name = "On" };
			on.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = ThemeResource("Secondary", "Gray200") });
			on.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeResource("Primary", "White") });
			commonStates.States.Add(on);

			var off = new VisualState { Name = "Off" };
			// Off changes only the thumb color; OnColor keeps the base setter's value.
			off.Setters.Add(new Setter { Property = Switch.ThumbColorProperty, Value = ThemeResource("Gray400", "Gray500") });
			commonStates.States.Add(off);

			var groups = new VisualStateGroupList();
			groups.Add(commonStates);
			style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

			return style;
		}

		private BindingBase ThemeResource(string lightKey, string darkKey)
		{
			// Both keys are resolved right away, so a missing key throws here when the style is
			// created.
			var light = StaticResource(lightKey);
			var dark = StaticResource(darkKey);
			return AppThemeValue.Binding(light, dark);
		}

		private object StaticResource(string key)
		{
			// This dictionary is searched first, so a key defined here shadows the same key in the
			// application's resources.
			if (TryGetValue(key, out var value))
				return value;
			// If there is no current application, only keys held in this dictionary can be found.
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException("StaticResource not found for key " + key);
		}
	}
}
