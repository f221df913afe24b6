/*
 * Builds a Button style in code: flat, padding-free and filling its slot with a 2-unit margin, a
 * transparent background and a border color taken from the root resources. A CommonStates
 * visual-state group is added in which Disabled and Pressed switch the text color by light or dark
 * theme, and Pressed also shows a ripple background. Each resource key must already exist in the
 * root dictionary when this runs, or its lookup fails.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CreditCardTransactionOverlayView : ContentView
{
    private sealed partial class ResourceFactory
    {
        internal object CreateTelerikButtonStyle()
        {
            // Every color below is read from this one dictionary, and each cast to Color requires
            // that entry to hold a Color value.
            var resources = __root.Resources;

            var style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2.0) });
            // Zero padding and Fill on both axes let the content use all the space the margin
            // leaves.
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0.0) });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
            style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = (Color)resources["Gray200"] });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // Normal has no setters, so going back to it restores the base values set above.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The extension supplies Gray950 under the light theme and Gray200 under the
                    // dark one, and AppThemeBindings.Create turns it into the setter's value.
                    Light = (Color)resources["Gray950"],
                    Dark = (Color)resources["Gray200"],
                }),
            });
            disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            commonStates.States.Add(disabledState);

            var pressedState = new VisualState { Name = "Pressed" };
            pressedState.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)resources["Gray950"],
                    Dark = (Color)resources["Gray200"],
                }),
            });
            pressedState.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Ripple is given for both themes, so the pressed background is the same
                    // whichever theme is active.
                    Light = (Color)resources["Ripple"],
                    Dark = (Color)resources["Ripple"],
                }),
            });
            commonStates.States.Add(pressedState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

            return style;
        }
    }
}
