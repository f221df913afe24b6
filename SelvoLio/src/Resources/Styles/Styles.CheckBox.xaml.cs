/*
 * Builds the default CheckBox style: a Color setter whose value comes from AppThemeValue.Binding
 * over the Primary and White resources, plus a CommonStates visual state group. Inside that group,
 * Disabled replaces the color with the Gray300 and Gray600 pair, while Normal adds nothing.
 */
#nullable disable
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal global::Microsoft.Maui.Controls.Style BuildCheckBoxStyle()
            {
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.CheckBox));

                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.CheckBox.ColorProperty,
                    Value = AppThemeValue.Binding(FindResource(@"Primary"), FindResource(@"White")),
                });

                var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup()
                {
                    Name = @"CommonStates",
                };
                // Normal has no setters, so an enabled CheckBox shows the style's base Color, and
                // leaving Disabled restores it.
                commonStates.States.Add(new global::Microsoft.Maui.Controls.VisualState()
                {
                    Name = @"Normal",
                });

                var disabledState = new global::Microsoft.Maui.Controls.VisualState()
                {
                    Name = @"Disabled",
                };
                // This targets the same ColorProperty as the base setter, so it overrides the base
                // color only while the control is disabled.
                disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.CheckBox.ColorProperty,
                    Value = AppThemeValue.Binding(FindResource(@"Gray300"), FindResource(@"Gray600")),
                });
                commonStates.States.Add(disabledState);

                var visualStateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                visualStateGroups.Add(commonStates);

                // Attaching the group list through a style setter gives every CheckBox that uses
                // this style these visual states.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                    Value = visualStateGroups,
                });

                return style;
            }

        }
    }
}
