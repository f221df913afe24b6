/*
 * Builds the page's Switch style in code: each color is read from the page's Resources, and most
 * are paired into light and dark variants through AppThemeBindings.Create. The style's own setters
 * give the base colors. Its visual state groups then replace those colors when the Switch is
 * disabled, on or off. The Resources indexer is read as soon as the method runs, so every named
 * color key must be present before it is called.
 */
using SelvoLio.Services;
using SelvoLio.ViewModels;
using System.Diagnostics;
using System.Net.NetworkInformation;
using Switch = Microsoft.Maui.Controls.Switch;

namespace SelvoLio.Views
{
    public partial class TpeTechAdminView : ContentPage
    {
        /// <summary>
        /// A new Style is built on each call, so any change to the page's Resources only shows up
        /// in styles built afterwards.
        /// </summary>
        private Style CreateSwitchStyle() => new Style(typeof(Switch))
        {
            Setters = {
                new Setter { Property = Switch.OnColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ((Color)Resources["Primary"]), Dark = ((Color)Resources["White"])}) },
                new Setter { Property = Switch.ThumbColorProperty, Value = ((Color)Resources["White"]), },
                new Setter {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList {
                        new VisualStateGroup {
                                                        // The visual state manager matches groups and states
                                                        // by name, so these strings must keep the exact
                                                        // names the Switch moves between, or their setters
                                                        // never apply.
                                                        Name = "CommonStates",
                            States = {
                                new VisualState {
                                                        // Normal has no setters, so the base setters above
                                                        // apply in this state. Off sets only the thumb
                                                        // color, so its OnColor also comes from the base
                                                        // setter.
                                                        Name = "Normal",
                                },
                                new VisualState {
                                                        Name = "Disabled",
                                    Setters = {
                                        new Setter { Property = Switch.OnColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ((Color)Resources["Gray300"]), Dark = ((Color)Resources["Gray600"])}) },
                                        new Setter { Property = Switch.ThumbColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ((Color)Resources["Gray300"]), Dark = ((Color)Resources["Gray600"])}) },
                                    }


                                },
                                new VisualState {
                                                        Name = "On",
                                    Setters = {
                                        new Setter { Property = Switch.OnColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ((Color)Resources["Secondary"]), Dark = ((Color)Resources["Gray200"])}) },
                                        new Setter { Property = Switch.ThumbColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ((Color)Resources["Primary"]), Dark = ((Color)Resources["White"])}) },
                                    }


                                },
                                new VisualState {
                                                        Name = "Off",
                                    Setters = {
                                        new Setter { Property = Switch.ThumbColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = ((Color)Resources["Gray400"]), Dark = ((Color)Resources["Gray500"])}) },
                                    }


                                },
                            },
                        },
                    },
                },
            },
        };
    }
}
