/*
 * Builds the default DatePicker style in code: theme-dependent text color, transparent background,
 * and font family and size taken from resources, plus a CommonStates group whose Disabled state
 * changes the text color. Each resource is looked up by key, first in the builder's own dictionary
 * and then in the application's resources.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		private sealed partial class StyleBuilder
		{
			internal Style CreateDatePickerStyle()
			{
				Style style = new Style(typeof(DatePicker));

				style.Setters.Add(new Setter
				{
					Property = DatePicker.TextColorProperty,
					Value = AppThemeValue.Binding(ResolveStaticResource("Gray900"), ResolveStaticResource("White"))
				});
				style.Setters.Add(new Setter
				{
					Property = VisualElement.BackgroundColorProperty,
					Value = Colors.Transparent
				});
				style.Setters.Add(new Setter
				{
					Property = DatePicker.FontFamilyProperty,
					Value = ResolveStaticResource("DefaultFontFamily")
				});
				style.Setters.Add(new Setter
				{
					Property = DatePicker.FontSizeProperty,
					Value = ResolveStaticResource("FontSizeNormal")
				});

				VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
				// Normal has no setters, so leaving Disabled restores the style's base values.
				commonStates.States.Add(new VisualState { Name = "Normal" });
				VisualState disabledState = new VisualState { Name = "Disabled" };
				disabledState.Setters.Add(new Setter
				{
					Property = DatePicker.TextColorProperty,
					Value = AppThemeValue.Binding(ResolveStaticResource("Gray200"), ResolveStaticResource("Gray500"))
				});
				commonStates.States.Add(disabledState);

				VisualStateGroupList visualStateGroups = new VisualStateGroupList();
				visualStateGroups.Add(commonStates);
				// The visual state groups are attached through a setter, so any DatePicker using
				// this style receives them.
				style.Setters.Add(new Setter
				{
					Property = VisualStateManager.VisualStateGroupsProperty,
					Value = visualStateGroups
				});

				return style;
			}

			private object ResolveStaticResource(string key)
			{
				// The builder's dictionary is checked first, so a key present in both places
				// resolves to its local value.
				if (dictionary != null && dictionary.TryGetValue(key, out object value))
				{
					return value;
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				{
					return value;
				}
				// A missing key throws while the style is being built, not when a DatePicker is
				// rendered.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
