/*
 * Builds a Button style in code: a flat, transparent button with zero border width, a 2-unit
 * margin and no padding, filling its layout cell. It also adds a CommonStates visual state group
 * that recolours the text when the button is disabled or pressed, and the background when it is
 * pressed. Every colour is read from this view's Resources by key, so those keys must resolve when
 * the method runs.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserSelectOverlayView : ContentView
{
    private Style CreateUserButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = (Color)Resources["Gray200"] });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so leaving Disabled or Pressed undoes their overrides and
        // restores the base setters above.
        var normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        var disabled = new VisualState { Name = "Disabled" };
        // Disabled text colour follows the app theme: Gray950 in light and Gray200 in dark.
        disabled.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray950"],
                Dark = (Color)Resources["Gray200"]
            })
        });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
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
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Both themes use the same Ripple key, so the pressed background looks the same in
                // light and dark.
                Light = (Color)Resources["Ripple"],
                Dark = (Color)Resources["Ripple"]
            })
        });
        commonStates.States.Add(pressed);

        // The group and state names must match the ones the VisualStateManager uses for buttons,
        // or these states never take effect.
        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }
}
