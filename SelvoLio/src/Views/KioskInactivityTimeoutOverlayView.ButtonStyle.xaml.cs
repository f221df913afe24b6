/*
 * Builds a code-defined Button style for the inactivity-timeout overlay. Light and dark color
 * pairs are read from this view's Resources and passed to AppThemeBindings.Create, while font,
 * corner radius, padding and margin are fixed values. A CommonStates visual state group overrides
 * text and background colors while a button is disabled or pressed. Because every color and the
 * font size are looked up at call time, the keys used here must already be in Resources when the
 * method runs.
 */
#nullable disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class KioskInactivityTimeoutOverlayView : ContentView
    {
        private Style CreateButtonStyle()
        {
            // Each call builds a new Style and new state objects, so separate calls share no
            // setter instances.
            var style = new Style(typeof(Button));

            // The cast to Color means a matching key that holds something other than a Color fails
            // at this lookup.
            style.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Black"],
                    Dark = (Color)Resources["White"]
                })
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray100"],
                    Dark = (Color)Resources["Gray600"]
                })
            });
            // Unlike the colors and size, the font family is a fixed literal that is not looked up
            // in Resources.
            style.Setters.Add(new Setter
            {
                Property = Button.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            // The font size is passed as the raw resource object, with no cast.
            style.Setters.Add(new Setter
            {
                Property = Button.FontSizeProperty,
                Value = Resources["FontSizeNormal"]
            });
            style.Setters.Add(new Setter
            {
                Property = Button.CornerRadiusProperty,
                Value = 8
            });
            style.Setters.Add(new Setter
            {
                Property = Button.PaddingProperty,
                Value = new Thickness(10)
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0)
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // The Normal state has no setters on purpose: entering it clears the Disabled or
            // Pressed overrides, so the base setters above apply again.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray400"],
                    Dark = (Color)Resources["Gray200"]
                })
            });
            disabled.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray200"],
                    Dark = (Color)Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabled);

            var pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray950"],
                    Dark = (Color)Resources["Gray200"]
                })
            });
            // Both theme slots use the same Ripple entry, so only the pressed text color changes
            // with the theme.
            pressed.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Ripple"],
                    Dark = (Color)Resources["Ripple"]
                })
            });
            commonStates.States.Add(pressed);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // The state groups are set through the style, so any button using this style gets
            // these Disabled and Pressed visuals.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });

            return style;
        }
    }
}
