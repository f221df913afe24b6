/*
 * Builds two Entry styles in code for this style dictionary: a display-only style layered on the
 * EntryFieldStyle resource, and a fixed-width style for keyword input. Both take fonts and colors
 * from other entries in the dictionary through FindResource.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using SelvoLio.Resources.Languages;
namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary: global::Microsoft.Maui.Controls.ResourceDictionary {
        internal Style CreateReadOnlyEntryStyle() {
            var style = new Style(typeof(Entry)) {
                BasedOn = (Style)FindResource("EntryFieldStyle")
            };
            // A zero margin replaces any margin set by the base style.
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
            // Read-only blocks editing, and input transparency lets touches pass through to the
            // views beneath, so the entry only shows text.
            style.Setters.Add(new Setter { Property = InputView.IsReadOnlyProperty, Value = true });
            style.Setters.Add(new Setter { Property = VisualElement.InputTransparentProperty, Value = true });
            // IsEnabled is true only on Android and WinUI. On every other platform the entry is
            // disabled, so the Disabled state below sets its text color.
            style.Setters.Add(new Setter {
                Property = VisualElement.IsEnabledProperty,
                Value = DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.WinUI
            });
            style.Setters.Add(new Setter {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList {
                    new VisualStateGroup {
                        Name = "CommonStates",
                        States = {
                            new VisualState { Name = "Normal" },
                            new VisualState {
                                Name = "Disabled",
                                Setters = {
                                    new Setter {
                                        // The disabled text color follows the app theme, taken
                                        // from the Black and White resources.
                                        Property = Entry.TextColorProperty,
                                        Value = AppThemeValue.Binding(FindResource("Black"), FindResource("White"))
                                    }
                                }
                            }
                        }
                    }
                }
            });
            return style;
        }

        internal Style CreateKeywordEntryStyle() {
            var style = new Style(typeof(Entry));
            style.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = FindResource("DefaultFontFamily") });
            style.Setters.Add(new Setter { Property = Entry.PlaceholderProperty, Value = AppRes.Keyword });
            // The width is fixed at 160 device-independent units, whatever the text length.
            style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 160d });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            return style;
        }
    }
}
