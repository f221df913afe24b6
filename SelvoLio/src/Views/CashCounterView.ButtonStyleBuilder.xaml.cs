/*
 * Builds a reusable Button style whose colors follow the app's light or dark theme, reading each
 * color and the font size by key from the root element's resource dictionary. CreateButtonStyle
 * first adds base setters for text, background, font, corner radius, padding and margin, then
 * attaches a CommonStates group of Normal, Disabled and Pressed visual states that override only
 * the two colors. Every resource key it reads must already be present on the root before the
 * method runs.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class CashCounterView : ContentPage
    {
        private sealed partial class ResourceBuilder
        {
            internal Style CreateButtonStyle()
            {
                // The indexer throws for an absent key, and each cast fails if the stored value
                // has another type; for example, FontSizeNormal must hold a boxed double, not an
                // int.
                var resources = ((VisualElement)__root).Resources;

                var buttonStyle = new Style(typeof(Button));

                // AppThemeBindings.Create turns a Light/Dark pair into a value that switches when
                // the system theme changes, so no handler has to reapply the colors.
                buttonStyle.Setters.Add(new Setter
                {
                    Property = Button.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)resources["Black"],
                        Dark = (Color)resources["White"]
                    })
                });
                buttonStyle.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)resources["Gray100"],
                        Dark = (Color)resources["Gray600"]
                    })
                });
                buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
                buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = (double)resources["FontSizeNormal"] });
                // CornerRadius is an int property, so the boxed int 8 matches its type directly.
                buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
                // A single value gives the same 10-unit padding on all four sides.
                buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Microsoft.Maui.Thickness(10d) });
                buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0d) });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };

                // The Normal state has no setters; returning to it drops the Disabled or Pressed
                // overrides so the base setters show again.
                var normalState = new VisualState { Name = "Normal" };
                commonStates.States.Add(normalState);

                var disabledState = new VisualState { Name = "Disabled" };
                disabledState.Setters.Add(new Setter
                {
                    Property = Button.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)resources["Gray400"],
                        Dark = (Color)resources["Gray200"]
                    })
                });
                disabledState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)resources["Gray200"],
                        Dark = (Color)resources["Gray600"]
                    })
                });
                commonStates.States.Add(disabledState);

                var pressedState = new VisualState { Name = "Pressed" };
                pressedState.Setters.Add(new Setter
                {
                    Property = Button.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)resources["Gray950"],
                        Dark = (Color)resources["Gray200"]
                    })
                });
                pressedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // Both theme entries use the same key, so the pressed background looks the
                        // same in light and dark.
                        Light = (Color)resources["Ripple"],
                        Dark = (Color)resources["Ripple"]
                    })
                });
                commonStates.States.Add(pressedState);

                var visualStateGroups = new VisualStateGroupList();
                visualStateGroups.Add(commonStates);

                // Setting the groups through a style setter gives every button that uses this
                // style the state behaviour without declaring it on each button.
                buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

                return buttonStyle;
            }
        }
    }
}
