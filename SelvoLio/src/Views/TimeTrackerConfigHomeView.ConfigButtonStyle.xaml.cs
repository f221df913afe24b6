/*
 * Builds, in code, the style for the configuration page's buttons. They are borderless,
 * transparent and fill their layout cell, with a CommonStates visual-state group that recolours
 * text and background when disabled or pressed. Every colour is looked up by key in the page's
 * Resources at call time, so those keys must be reachable there when this method runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

/// <summary>
/// Hauptseite des TimeTracker-Konfigurationsbereichs.
/// </summary>
public partial class TimeTrackerConfigHomeView : ContentPage
{
    private Style CreateConfigButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill });
        // With the border width set to 0 above, this colour stays invisible unless a button raises
        // its own BorderWidth.
        style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = (Color)Resources["Gray200"] });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so leaving Disabled or Pressed falls back to the base setters of
        // the style.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] })
        });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray950"], Dark = (Color)Resources["Gray200"] })
        });
        // Light and Dark both use the Ripple resource, so the pressed background is the same in
        // either theme.
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Ripple"], Dark = (Color)Resources["Ripple"] })
        });
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        // Setting the groups through the style hands the Disabled and Pressed states to every
        // button that uses it.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }
}
