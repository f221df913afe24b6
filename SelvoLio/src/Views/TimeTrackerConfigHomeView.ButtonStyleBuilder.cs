/*
 * Builds a MAUI Style for Button in code. Its base setters fix theme-dependent text and background
 * colors, the font, size, corner radius, padding and margin. A CommonStates visual-state group
 * then overrides the colors while the button is disabled or pressed. Colors and font size are read
 * from the root element's resource dictionary through Resource. ThemeColor turns a pair of light
 * and dark resource keys into one binding through AppThemeBindings.Create.
 */
namespace SelvoLio.Views {
    public partial class TimeTrackerConfigHomeView : global::Microsoft.Maui.Controls.ContentPage {
        private sealed partial class ButtonStyleBuilder {
            /// <summary>
            /// Each call builds a fresh Style with new setters and state objects; nothing is cached
            /// between calls.
            /// </summary>
            internal global::Microsoft.Maui.Controls.Style CreateButtonStyle() {
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeColor("Black", "White") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.FontFamilyProperty, Value = "OpenSansRegular" });
                // The FontSizeNormal resource is passed through uncast, while color resources are
                // cast to Color in ThemeColor.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty, Value = Resource("FontSizeNormal") });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty, Value = 8 });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.PaddingProperty, Value = new global::Microsoft.Maui.Thickness(10d) });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.View.MarginProperty, Value = new global::Microsoft.Maui.Thickness(0d) });

                var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates" };
                // The Normal state has no setters, so the visual-state manager falls back to the
                // style's base setters after leaving Pressed or Disabled.
                commonStates.States.Add(new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" });

                var disabled = new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
                disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
                disabled.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
                commonStates.States.Add(disabled);

                var pressed = new global::Microsoft.Maui.Controls.VisualState { Name = "Pressed" };
                pressed.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
                // Ripple is used for both themes, so the pressed background is the same resource
                // in light and dark mode.
                pressed.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
                commonStates.States.Add(pressed);

                var groups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
                groups.Add(commonStates);
                // The group list is attached through a setter, so every button that takes this
                // style gets these states.
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter { Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty, Value = groups });
                return style;
            }

            private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey) {
                return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // A resource under either key that is not a Color makes this cast throw while
                    // the style is being built.
                    Light = (global::Microsoft.Maui.Graphics.Color)Resource(lightKey),
                    Dark = (global::Microsoft.Maui.Graphics.Color)Resource(darkKey)
                });
            }

            private object Resource(string key) {
                // Keys are looked up in __root's Resources, so the root must be a VisualElement.
                return ((global::Microsoft.Maui.Controls.VisualElement)__root).Resources[key];
            }
        }
    }
}
