/*
 * Builds the page's BoxView and CheckBox styles, each coloring its control from a light/dark pair
 * of named colors that follows the app theme. Each method reads its Color entries from
 * __root.Resources at the moment it is called, so those entries must already be present, and each
 * call returns a new Style instance. The CheckBox style also carries a visual-state group, so a
 * disabled box switches to a separate pair of gray colors.
 */
namespace SelvoLio.Views;

public partial class MainView : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class ResourceFactory
    {
        // {Style TargetType="BoxView"}
        internal global::Microsoft.Maui.Controls.Style CreateBoxViewStyle()
        {
            return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.BoxView))
            {
                Setters = 
                {
                    new global::Microsoft.Maui.Controls.Setter()
                    {
                        // The only setter drives BoxView.Color; AppThemeBinding yields Gray950
                        // under the light theme and Gray200 under the dark one, and re-evaluates
                        // when the theme changes.
                        Property = global::Microsoft.Maui.Controls.BoxView.ColorProperty,
                        Value = new global::Microsoft.Maui.Controls.AppThemeBinding()
                        {
                            // The lookups and casts run now, not when the style is applied: an
                            // entry that is not a Color throws InvalidCastException from this
                            // method.
                            Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray950"],
                            Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"],
                        },
                    },
                },
            };
        }

        // {Style TargetType="CheckBox"}
        internal global::Microsoft.Maui.Controls.Style CreateCheckBoxStyle()
        {
            return new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.CheckBox))
            {
                Setters = 
                {
                    new global::Microsoft.Maui.Controls.Setter()
                    {
                        // This base color (Primary in light, White in dark) holds in every state
                        // that sets no Color of its own, which here means Normal.
                        Property = global::Microsoft.Maui.Controls.CheckBox.ColorProperty,
                        Value = new global::Microsoft.Maui.Controls.AppThemeBinding()
                        {
                            Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Primary"],
                            Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
                        },
                    },
                    new global::Microsoft.Maui.Controls.Setter()
                    {
                        // Putting the state groups in a setter makes the disabled coloring part of
                        // the style instead of something set on each CheckBox.
                        Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                        Value = new global::Microsoft.Maui.Controls.VisualStateGroupList()
                        {
                            new global::Microsoft.Maui.Controls.VisualStateGroup()
                            {
                                // CommonStates is the group name under which the visual state
                                // manager switches Normal and Disabled.
                                Name = "CommonStates",
                                States = 
                                {
                                    new global::Microsoft.Maui.Controls.VisualState()
                                    {
                                        // An empty Normal state gives the manager a state to
                                        // return to, so leaving Disabled drops its override and
                                        // the base color applies again.
                                        Name = "Normal",
                                    },
                                    new global::Microsoft.Maui.Controls.VisualState()
                                    {
                                        // While the CheckBox is disabled, this setter overrides
                                        // the base color with Gray300 in light theme and Gray600
                                        // in dark.
                                        Name = "Disabled",
                                        Setters = 
                                        {
                                            new global::Microsoft.Maui.Controls.Setter()
                                            {
                                                Property = global::Microsoft.Maui.Controls.CheckBox.ColorProperty,
                                                Value = new global::Microsoft.Maui.Controls.AppThemeBinding()
                                                {
                                                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
                                                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"],
                                                },
                                            },
                                        },
                                    },
                                },
                            },
                        },
                    },
                },
            };
        }
    }
}
