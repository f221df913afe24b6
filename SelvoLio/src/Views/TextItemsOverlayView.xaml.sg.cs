/*
 * Builds a Button style in code from a root element's resource dictionary, so colors follow the
 * light or dark app theme. CreateButtonStyle sets the base look, then adds Normal, Disabled and
 * Pressed visual states, using ThemeColor for every themed color. The root's resources must
 * already hold every key used here when the style is built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views {
    public partial class TextItemsOverlayView : ContentView {

        /// <summary>
        /// Looks up both keys in root.Resources right away and casts each value to Color, so a
        /// missing key or a non-Color value throws here. It does not wait until the theme changes.
        /// </summary>
        private static global::Microsoft.Maui.Controls.BindingBase ThemeColor(VisualElement root, string lightKey, string darkKey) {
            return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)root.Resources[lightKey],
                Dark = (Color)root.Resources[darkKey]
            });
        }

        /// <summary>
        /// Returns a new Style on each call, so separate calls share no setter or state objects.
        /// </summary>
        private static Style CreateButtonStyle(VisualElement root) {
            Style style = new Style(typeof(Button));

            style.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = ThemeColor(root, "Black", "White")
            });
            style.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = ThemeColor(root, "Gray100", "Gray600")
            });
            style.Setters.Add(new Setter {
                Property = Button.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            // The resource value is unboxed to double, so it must be stored as a double; an int or
            // a string would throw.
            style.Setters.Add(new Setter {
                Property = Button.FontSizeProperty,
                Value = (double)root.Resources["FontSizeNormal"]
            });
            style.Setters.Add(new Setter {
                Property = Button.CornerRadiusProperty,
                Value = 8
            });
            style.Setters.Add(new Setter {
                Property = Button.PaddingProperty,
                Value = new Thickness(10d)
            });
            style.Setters.Add(new Setter {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            });

            // Visual states only take effect when the group is named "CommonStates" and the states
            // use the names the state manager expects.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters, so leaving Disabled or Pressed falls back to the style's base
            // setters.
            VisualState normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            VisualState disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = ThemeColor(root, "Gray400", "Gray200")
            });
            disabled.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = ThemeColor(root, "Gray200", "Gray600")
            });
            commonStates.States.Add(disabled);

            VisualState pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = ThemeColor(root, "Gray950", "Gray200")
            });
            // Pressed uses the same "Ripple" resource for both themes.
            pressed.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = ThemeColor(root, "Ripple", "Ripple")
            });
            commonStates.States.Add(pressed);

            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // The state groups are attached through a setter, so every button that uses this style
            // gets them.
            style.Setters.Add(new Setter {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });
            return style;
        }
    }
}
