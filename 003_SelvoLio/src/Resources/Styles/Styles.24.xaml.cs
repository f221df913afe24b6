using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary : ResourceDictionary
	{
		private sealed partial class gr
		{
			// Style for RadioButton from [Styles.xaml<776:6:790:6>]
			internal Style jul()
			{
				Style radioButtonStyle = new Style(typeof(global::Microsoft.Maui.Controls.RadioButton));

				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundProperty, Value = new BrushTypeConverter().ConvertFromInvariantString("Transparent") as global::Microsoft.Maui.Controls.Brush });
				// The colour follows the current theme and switches when the theme changes, with
				// no rebuild of the style.
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.TextColorProperty, Value = new AppThemeBinding() { Light = FindResource("Black"), Dark = FindResource("White") } });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.BorderColorProperty, Value = new AppThemeBinding() { Light = FindResource("Black"), Dark = FindResource("White") } });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.FontSizeProperty, Value = FindResource("FontSizeNormal") });

				VisualStateGroup commonStates = new VisualStateGroup() { Name = "CommonStates" };
				// An empty Normal state is still needed so that leaving Disabled clears the greyed
				// text and restores the base colours.
				VisualState normalState = new VisualState() { Name = "Normal" };
				commonStates.States.Add(normalState);
				VisualState disabledState = new VisualState() { Name = "Disabled" };
				// Only the text colour changes when disabled; background, border and font keep the
				// values set above.
				disabledState.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.TextColorProperty, Value = new AppThemeBinding() { Light = FindResource("Gray300"), Dark = FindResource("Gray600") } });
				commonStates.States.Add(disabledState);

				VisualStateGroupList visualStateGroups = new VisualStateGroupList();
				visualStateGroups.Add(commonStates);
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

				return radioButtonStyle;
			}

			private object FindResource(string key)
			{
				// Keys resolve from this dictionary first, then from the application's resources,
				// so a local entry overrides an application-wide one with the same key.
				if (__root != null && __root.TryGetValue(key, out object value))
					return value;
				if (global::Microsoft.Maui.Controls.Application.Current != null && global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
					return value;
				// A key found in neither place fails the whole style build at once rather than
				// leaving the property unset.
				throw new global::System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
