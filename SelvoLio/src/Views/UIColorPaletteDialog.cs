/*
 * Builds two MAUI styles for the UIColorPaletteDialog page: one for Label and one for Page and
 * every type derived from it. Each method makes a new Style on each call and returns it without
 * storing or applying it, so the caller decides where it goes. Theme colors are looked up by key
 * in __root's Resources when the method runs and wrapped in light/dark theme bindings. The page
 * padding is the exception: it stays a dynamic resource reference.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace SelvoLio.Views {
    public partial class UIColorPaletteDialog : global::Microsoft.Maui.Controls.ContentPage {
        private sealed partial class bqx {
            /// <summary>
            /// Returns a Label style that sets theme-aware text color, font, zero padding and
            /// margin, and font size, plus a visual state that dims text when the label is
            /// disabled.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style aekk() {
                var element = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label)) {
                    Setters = {
                        new global::Microsoft.Maui.Controls.Setter() {
                            Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                // The Resources indexer throws if a key such as Gray900 is absent,
                                // and the cast throws if the entry is not a Color. Those resources
                                // must therefore exist on __root before this method is called. The
                                // colors are copied as values, so later edits to those entries do
                                // not reach this style.
                                Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
                                Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
                            })
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                            Value = "OpenSansRegular",
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
                            Value = new global::Microsoft.Maui.Thickness(0d),
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                            Value = new global::Microsoft.Maui.Thickness(0d),
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            // The font size comes from the double1 field, so every label using
                            // this style shares that one value.
                            Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                            Value = double1,
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            // Putting the visual state groups in a style setter gives each styled
                            // label its own CommonStates group without any per-label markup.
                            Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                            Value = new global::Microsoft.Maui.Controls.VisualStateGroupList() {
                                new global::Microsoft.Maui.Controls.VisualStateGroup() {
                                    Name = "CommonStates",
                                    States = {
                                        new global::Microsoft.Maui.Controls.VisualState() {
                                            // Normal has no setters, so the label falls back to
                                            // the TextColor setter above when it is enabled.
                                            Name = "Normal",
                                        },
                                        new global::Microsoft.Maui.Controls.VisualState() {
                                            // This state is entered when IsEnabled is false. Its
                                            // theme-bound gray replaces the base text color until
                                            // the label is enabled again.
                                            Name = "Disabled",
                                            Setters = {
                                                new global::Microsoft.Maui.Controls.Setter() {
                                                    Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                                                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                                        Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
                                                        Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"],
                                                    })
                                                },
                                            }
                                        },
                                    }
                                },
                            },
                        },
                    },
                };
                return element;
            }
            /// <summary>
            /// Returns a Page style. ApplyToDerivedTypes lets it also match subclasses such as
            /// ContentPage.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style aekl() {
                var element = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page)) {
                    ApplyToDerivedTypes = true,
                    Setters = {
                        new global::Microsoft.Maui.Controls.Setter() {
                            // With the iOS safe-area inset turned off, the page gets no automatic
                            // inset there, and its padding comes only from the setter below.
                            Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                            Value = false,
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            Property = global::Microsoft.Maui.Controls.Page.PaddingProperty,
                            Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding"),
                        },
                        new global::Microsoft.Maui.Controls.Setter() {
                            Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
                                Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Black"],
                            })
                        },
                    },
                };
                return element;
            }
        }
    }
}
