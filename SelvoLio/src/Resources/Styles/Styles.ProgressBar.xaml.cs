/*
 * Builds in code a MAUI Style for ProgressBar that sets ProgressColor from a pair of shared color
 * resources passed to AppThemeValue.Binding, and switches to a grayer pair while the control is
 * disabled. Each color comes from FindResource when the method runs, so every key must already be
 * defined then.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Internals;
using System.CodeDom.Compiler;
using C2CSXAML1 = Microsoft.Maui.Controls.BindableProperty;
using C2CSXAML2 = Microsoft.Maui.Controls.Internals.INameScope;
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal Microsoft.Maui.Controls.Style CreateProgressBarStyle()
            {
                // Checks the builder's own dictionary first, then the running application's
                // resources. It throws KeyNotFoundException if neither has the key, or if there is
                // no current application and the local lookup fails.
                object FindResource(string key)
                {
                    if (this.dictionary.TryGetValue(key, out var value))
                        return value;
                    var application = global::Microsoft.Maui.Controls.Application.Current;
                    if (application != null && application.Resources.TryGetValue(key, out value))
                        return value;
                    throw new global::System.Collections.Generic.KeyNotFoundException($"StaticResource not found for key {key}");
                }

                // Has no setters on purpose. Going back to Normal removes the Disabled setter, so
                // ProgressColor reverts to the style-level value.
                var normalState = new global::Microsoft.Maui.Controls.VisualState() { Name = "Normal" };

                var disabledState = new global::Microsoft.Maui.Controls.VisualState() { Name = "Disabled" };
                disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.ProgressBar.ProgressColorProperty,
                    Value = AppThemeValue.Binding(FindResource("Gray300"), FindResource("Gray600"))
                });

                // The VisualStateManager matches the group and state names as strings. It moves
                // the control between Normal and Disabled as IsEnabled changes.
                var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup() { Name = "CommonStates" };
                commonStates.States.Add(normalState);
                commonStates.States.Add(disabledState);

                var stateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                stateGroups.Add(commonStates);

                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.ProgressBar));
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.ProgressBar.ProgressColorProperty,
                    Value = AppThemeValue.Binding(FindResource("Primary"), FindResource("White"))
                });
                // Attaches the state groups through the style, so every progress bar using this
                // style gets them.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                    Value = stateGroups
                });
                return style;
            }
        }
    }
}
