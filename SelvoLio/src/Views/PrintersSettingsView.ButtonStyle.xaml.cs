
/*
 * Builds the page's default look for buttons in code: a Button style whose text and background
 * colours follow the light or dark app theme, plus fixed font, corner radius, padding and margin.
 * Every colour and the font size are read from this page's Resources when the style is created. A
 * CommonStates visual state group changes the colours while a button is disabled or pressed.
 */
namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
	/// <summary>
	/// Each call returns a new Style instance. It reads Resources immediately, so it must run only
	/// after the colour and font-size keys have been added to this page's resource dictionary (or
	/// its merged dictionaries).
	/// </summary>
	private Style CreateButtonStyle() =>
		new Style(typeof(Button))
            {
                Setters = {
                    new Setter {
                        // Text colour is the Black resource in light theme and the White resource
                        // in dark theme. The light/dark pair is handed to AppThemeBindings.Create
                        // to build the setter's value.
                        Property = Button.TextColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                            // The page's ResourceDictionary indexer throws when a key is absent,
                            // and the cast throws if the entry is not a Color, so a missing or
                            // mistyped key fails here, not at render time.
                            Light = (Color)Resources["Black"],
                            Dark = (Color)Resources["White"] })
                    },
                    new Setter {
                        Property = Button.BackgroundColorProperty,
                        Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                            // The background pair is Gray100 in light theme and Gray600 in dark
                            // theme. The disabled state reuses Gray600 for dark backgrounds, so in
                            // dark theme only the text colour marks a disabled button.
                            Light = (Color)Resources["Gray100"],
                            Dark = (Color)Resources["Gray600"] })
                    },
                    new Setter {
                        Property = Button.FontFamilyProperty,
                        Value = "OpenSansRegular"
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
                                // The group name and the state names must match the names the
                                // visual state manager sets on a Button, or these states are never
                                // applied.
                                Name = "CommonStates",
                                States = {
                                    new VisualState {
                                        // Normal has no setters, so leaving Disabled or Pressed
                                        // brings back the style's base setters above.
                                        Name = "Normal",
                                    },
                                    new VisualState
                                    {
                                        Name = "Disabled",
                                        Setters = {
                                            new Setter
                                            {
                                                // These setters apply only while the button is in
                                                // the Disabled state and are removed when it leaves
                                                // that state.
                                                Property = Button.TextColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = (Color)Resources["Gray400"],
                                                    Dark = (Color)Resources["Gray200"]
                                                })
                                            },
                                            new Setter
                                            {
                                                Property = VisualElement.BackgroundColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = (Color)Resources["Gray200"],
                                                    Dark = (Color)Resources["Gray600"]
                                                })
                                            }
                                        }
                                    },
                                    new VisualState
                                    {
                                        Name = "Pressed",
                                        Setters = {
                                            new Setter
                                            {
                                                // The Pressed state changes both text and background
                                                // while the press lasts.
                                                Property = Button.TextColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    Light = (Color)Resources["Gray950"],
                                                    Dark = (Color)Resources["Gray200"]
                                                })
                                            },
                                            new Setter
                                            {
                                                Property = VisualElement.BackgroundColorProperty,
                                                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                    // Both themes use the Ripple resource, so the
                                                    // pressed background does not change with the theme.
                                                    Light = (Color)Resources["Ripple"],
                                                    Dark = (Color)Resources["Ripple"]
                                                })
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    },
                },
            };

}
