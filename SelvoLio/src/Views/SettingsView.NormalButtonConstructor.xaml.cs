/*
 * The page constructor builds a button style in code and registers it in the page's own resources
 * under the key "NormalButton". Each colour, font and size in it is read from the same dictionary,
 * so those entries must exist before the style is built. Colours are given as light/dark pairs
 * passed to AppThemeBindings.Create.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;
public partial class SettingsView : ContentPage
{
    public SettingsView()
    {
        // This runs before the lookups below, so they can see whatever the XAML loaded into
        // Resources. Each lookup is cast to its exact type, so a missing key or a value of another
        // type makes the constructor throw.
        InitializeComponent();

        // Because the style has a key, it applies only to buttons that reference "NormalButton",
        // not to every Button. Adding a key that is already in the dictionary throws, so the XAML
        // must not also define "NormalButton".
        Resources.Add("NormalButton", new Style(typeof(Button))
        {
            Setters =
                {
                    new Setter {
                        // Text is Black in the light theme and White in the dark one. Background
                        // is Gray100 or Gray600.
                        Property = Button.TextColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Black"], Dark = (Color)Resources["White"] })
                    },
                    new Setter {
                        Property = Button.BackgroundColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray100"], Dark = (Color)Resources["Gray600"] })
                    },
                    new Setter {
                        Property = Button.FontFamilyProperty,
                        Value = (string)Resources["DefaultFontFamily"]
                    },
                    new Setter {
                        Property = Button.FontSizeProperty,
                        Value = (double)Resources["FontSizeNormal"]
                    },
                    new Setter {
                        Property = Button.CornerRadiusProperty,
                        Value = 8
                    },
                    new Setter {
                        Property = Button.PaddingProperty,
                        Value = new Thickness(10)
                    },
                    new Setter {
                        Property = Button.MarginProperty,
                        Value = new Thickness(0)
                    },
                    new Setter {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList {
                            new VisualStateGroup {
                                // The group and state names must match the ones the Button
                                // switches between. "Normal" has no setters, so the base setters
                                // above apply. "Disabled" and "Pressed" override only text and
                                // background colour. Pressed uses Ripple for both themes.
                                Name = "CommonStates",
                                States = {
                                    new VisualState { Name = "Normal" },
                                    new VisualState {
                                        Name = "Disabled",
                                        Setters = {
                                            new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray400"], Dark = (Color)Resources["Gray200"] }) },
                                            new Setter { Property = Button.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] }) }
                                        }
                                    },
                                    new VisualState {
                                        Name = "Pressed",
                                        Setters = {
                                            new Setter { Property = Button.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] }) },
                                            new Setter { Property = Button.BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Ripple"], Dark = (Color)Resources["Ripple"] }) }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
        });


    }

}
