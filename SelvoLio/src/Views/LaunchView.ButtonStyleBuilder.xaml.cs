
/*
 * Builds a Microsoft.Maui.Controls.Style that targets Button and sets theme-dependent text and
 * background colours, font, corner radius, padding and margin. It also sets a CommonStates
 * visual-state group with Normal, Disabled and Pressed states. Every colour is taken from
 * __root.Resources at the moment afdr runs, with one key for the light theme and one for the dark
 * theme.
 */
namespace SelvoLio.Views
{
    public partial class LaunchView : ContentPage
    {
        private sealed partial class brg {
            /// <summary>
            /// Each call builds and returns a new Style instance, so styles returned by separate
            /// calls share no setter objects. Resource keys are looked up while the style is built,
            /// not later on, so every key named here must already resolve in __root.Resources by
            /// then.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style afdr() => new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button)) {
                Setters = {
                    new global::Microsoft.Maui.Controls.Setter {
                        // The pair of light and dark values is handed to AppThemeBindings.Create,
                        // so one setter covers both themes instead of being rebuilt whenever the
                        // theme changes.
                        Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                            Light = __root.Resources["Black"],
                            Dark = __root.Resources["White"],
                        }),
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                            Light = __root.Resources["Gray100"],
                            Dark = __root.Resources["Gray600"],
                        }),
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        // The font family is given only by this alias string. It must match a font
                        // alias registered elsewhere.
                        Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty,
                        Value = "OpenSansRegular",
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        // The font size comes from the double1 field rather than a literal, so it
                        // takes whatever value double1 holds when afdr runs.
                        Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty,
                        Value = double1,
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        // The value is an int, which matches the type of
                        // Button.CornerRadiusProperty. A double here would not match the
                        // property's type.
                        Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty,
                        Value = 8,
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        // A single-argument Thickness applies the same value to all four sides,
                        // giving 10 on the left, top, right and bottom.
                        Property = global::Microsoft.Maui.Controls.Button.PaddingProperty,
                        Value = new global::Microsoft.Maui.Thickness (10),
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                        Value = new global::Microsoft.Maui.Thickness (0),
                    },
                    new global::Microsoft.Maui.Controls.Setter {
                        // In the visual state manager, entering a state applies its setters, and
                        // leaving it removes them, so the values from the style's base setters
                        // apply again.
                        Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                        Value = new global::Microsoft.Maui.Controls.VisualStateGroupList {
                            new global::Microsoft.Maui.Controls.VisualStateGroup {
                                Name = "CommonStates",
                                States = {
                                    new global::Microsoft.Maui.Controls.VisualState {
                                        // Normal has no setters of its own. After Pressed or
                                        // Disabled ends, the button returns to the base text and
                                        // background colours. Normal also gives the visual state
                                        // manager a state to move to when neither of the others
                                        // applies.
                                        Name = "Normal",
                                    },
                                    new global::Microsoft.Maui.Controls.VisualState {
                                        Name = "Disabled",
                                        Setters = {
                                            new global::Microsoft.Maui.Controls.Setter {
                                                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = __root.Resources["Gray400"],
                                                    Dark = __root.Resources["Gray200"],
                                                }),
                                            },
                                            new global::Microsoft.Maui.Controls.Setter {
                                                // In the dark theme this uses Gray600, the same key
                                                // as the base dark background. A disabled button in
                                                // the dark theme therefore differs only by its
                                                // Gray200 text colour.
                                                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = __root.Resources["Gray200"],
                                                    Dark = __root.Resources["Gray600"],
                                                }),
                                            },
                                        },
                                    },
                                    new global::Microsoft.Maui.Controls.VisualState {
                                        Name = "Pressed",
                                        Setters = {
                                            new global::Microsoft.Maui.Controls.Setter {
                                                Property = global::Microsoft.Maui.Controls.Button.TextColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = __root.Resources["Gray950"],
                                                    Dark = __root.Resources["Gray200"],
                                                }),
                                            },
                                            new global::Microsoft.Maui.Controls.Setter {
                                                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    // Both theme slots name Ripple, so the pressed
                                                    // background uses the Ripple resource in either
                                                    // theme, while the pressed text colour still depends
                                                    // on the theme.
                                                    Light = __root.Resources["Ripple"],
                                                    Dark = __root.Resources["Ripple"],
                                                }),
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
