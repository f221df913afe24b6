/*
 * Builds a reusable Button style whose colours follow the app's light or dark theme. Every colour
 * is read by key from the resources of __root, which must be a VisualElement holding each key as a
 * Color. The font size comes from normalFontSize. Fixed font, corner, padding and margin setters
 * are added first, then one CommonStates group that overrides text and background colours for the
 * Disabled and Pressed states.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BOGroupHomeView : ContentPage
{
    private sealed partial class StyleBuilder {
        /// <summary>
        /// Returns a new Style instance on each call, so each caller gets its own setter list and
        /// visual state group list.
        /// </summary>
        internal Style CreateButtonStyle() {
            Style buttonStyle = new Style(typeof(Button));

            // The lookups run when the method is called, so the resources must already be loaded
            // on __root by then.
            Color black = (Color)((VisualElement)__root).Resources["Black"];
            Color white = (Color)((VisualElement)__root).Resources["White"];
            // AppThemeBindings.Create turns the light and dark pair into a binding, so the
            // button's text switches between black and white whenever the app theme changes,
            // without rebuilding the style.
            global::Microsoft.Maui.Controls.BindingBase textColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = black,
                Dark = white
            });
            buttonStyle.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = textColor
            });

            Color gray100 = (Color)((VisualElement)__root).Resources["Gray100"];
            Color gray600 = (Color)((VisualElement)__root).Resources["Gray600"];
            global::Microsoft.Maui.Controls.BindingBase backgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = gray100,
                Dark = gray600
            });
            buttonStyle.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = backgroundColor
            });

            string fontFamily = "OpenSansRegular";
            buttonStyle.Setters.Add(new Setter {
                Property = Button.FontFamilyProperty,
                Value = fontFamily
            });

            // The size is copied into a local when the style is built, so changing normalFontSize
            // later does not reach this style.
            double fontSize = normalFontSize;
            buttonStyle.Setters.Add(new Setter {
                Property = Button.FontSizeProperty,
                Value = fontSize
            });

            // The radius is given as the integer 8, matching the integer type of the corner radius
            // property.
            buttonStyle.Setters.Add(new Setter {
                Property = Button.CornerRadiusProperty,
                Value = 8
            });

            buttonStyle.Setters.Add(new Setter {
                Property = Button.PaddingProperty,
                Value = new Thickness(10d)
            });

            buttonStyle.Setters.Add(new Setter {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            });

            // The group and state names have to match the names the visual state manager uses for
            // buttons, or these setters are never applied.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters of its own, so returning to it clears the Disabled or Pressed
            // overrides and leaves the style's base colours in effect.
            VisualState normalState = new VisualState { Name = "Normal" };
            commonStates.States.Add(normalState);

            VisualState disabledState = new VisualState { Name = "Disabled" };
            Color gray400 = (Color)((VisualElement)__root).Resources["Gray400"];
            Color gray200 = (Color)((VisualElement)__root).Resources["Gray200"];
            global::Microsoft.Maui.Controls.BindingBase disabledTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = gray400,
                Dark = gray200
            });
            disabledState.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = disabledTextColor
            });
            // In the dark theme the disabled background uses Gray600, the same key as the normal
            // background, so only the text colour marks a disabled button there.
            Color disabledBackgroundLight = (Color)((VisualElement)__root).Resources["Gray200"];
            Color disabledBackgroundDark = (Color)((VisualElement)__root).Resources["Gray600"];
            global::Microsoft.Maui.Controls.BindingBase disabledBackgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = disabledBackgroundLight,
                Dark = disabledBackgroundDark
            });
            disabledState.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = disabledBackgroundColor
            });
            commonStates.States.Add(disabledState);

            VisualState pressedState = new VisualState { Name = "Pressed" };
            Color gray950 = (Color)((VisualElement)__root).Resources["Gray950"];
            Color pressedTextDark = (Color)((VisualElement)__root).Resources["Gray200"];
            global::Microsoft.Maui.Controls.BindingBase pressedTextColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = gray950,
                Dark = pressedTextDark
            });
            pressedState.Setters.Add(new Setter {
                Property = Button.TextColorProperty,
                Value = pressedTextColor
            });
            // Both themes read the Ripple key, so the pressed background looks the same in light
            // and dark mode.
            Color rippleLight = (Color)((VisualElement)__root).Resources["Ripple"];
            Color rippleDark = (Color)((VisualElement)__root).Resources["Ripple"];
            global::Microsoft.Maui.Controls.BindingBase pressedBackgroundColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = rippleLight,
                Dark = rippleDark
            });
            pressedState.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = pressedBackgroundColor
            });
            commonStates.States.Add(pressedState);

            // The state groups are attached through a style setter, so each button that uses this
            // style receives the same Normal, Disabled and Pressed states.
            VisualStateGroupList stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            buttonStyle.Setters.Add(new Setter {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = stateGroups
            });

            return buttonStyle;
        }
    }
}
