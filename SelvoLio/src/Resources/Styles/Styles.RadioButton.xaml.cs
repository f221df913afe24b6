/*
 * Builds a fresh MAUI Style for RadioButton with a transparent background, and with text color,
 * border color, font family and font size taken from named resources through FindResource. Text
 * and border colors go through AppThemeValue.Binding, so each is chosen from two resources by app
 * theme. A CommonStates visual state group is attached so that disabled buttons switch to a
 * different pair of text colors.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
	public partial class StylesDictionary : ResourceDictionary
	{
		private sealed partial class StyleBuilder
		{
			// Style for RadioButton from [Styles.xaml<776:6:790:6>]
			internal Style CreateRadioButtonStyle()
			{
				Style radioButtonStyle = new Style(typeof(global::Microsoft.Maui.Controls.RadioButton));

				// The string "Transparent" is parsed with invariant culture; the as-cast leaves
				// the value null if the converter returns something other than a Brush.
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundProperty, Value = new BrushTypeConverter().ConvertFromInvariantString("Transparent") as global::Microsoft.Maui.Controls.Brush });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.TextColorProperty, Value = AppThemeValue.Binding(FindResource("Black"), FindResource("White")) });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.BorderColorProperty, Value = AppThemeValue.Binding(FindResource("Black"), FindResource("White")) });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.FontSizeProperty, Value = FindResource("FontSizeNormal") });

				VisualStateGroup commonStates = new VisualStateGroup() { Name = "CommonStates" };
				// Normal has no setters, so on leaving Disabled the style's own setters apply
				// again.
				VisualState normalState = new VisualState() { Name = "Normal" };
				commonStates.States.Add(normalState);
				VisualState disabledState = new VisualState() { Name = "Disabled" };
				// Only text color changes when disabled; the border keeps its style color.
				disabledState.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.RadioButton.TextColorProperty, Value = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600")) });
				commonStates.States.Add(disabledState);

				VisualStateGroupList visualStateGroups = new VisualStateGroupList();
				visualStateGroups.Add(commonStates);
				// Visual state groups are applied through a setter, so each RadioButton using this
				// style gets them.
				radioButtonStyle.Setters.Add(new Setter() { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

				return radioButtonStyle;
			}

		}
	}
}
