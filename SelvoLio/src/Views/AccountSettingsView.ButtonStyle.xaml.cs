/*
 * Builds a Button style in code for the account settings page. Base setters give the text and
 * background colors, with separate light and dark theme values, plus a fixed font, size, corner
 * radius, padding and margin. A CommonStates group then overrides the colors while a button is
 * disabled or pressed. Every color comes from the page's Resources, so each key must be present
 * and hold a Color when this runs, or the lookup or cast fails.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AccountSettingsView : ContentPage
{
    private Style CreateButtonStyle()
    {
        Style style = new Style(typeof(Button));

        // Each color setter hands AppThemeBindings.Create a light and a dark value, here Black for
        // the light theme and White for the dark.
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
        style.Setters.Add(new Setter
        {
            Property = Button.FontFamilyProperty,
            Value = "OpenSansRegular"
        });
        // The font size resource is passed on without a cast, so its stored type must suit
        // FontSizeProperty.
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
            Value = new Thickness(10d)
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0d)
        });

        // The group name CommonStates and the state names Normal, Disabled and Pressed are the
        // names the VisualStateManager switches to as a button's state changes.
        VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so leaving Disabled or Pressed removes their overrides and the
        // base setters above apply again.
        VisualState normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        VisualState disabled = new VisualState { Name = "Disabled" };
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

        VisualState pressed = new VisualState { Name = "Pressed" };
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
                // Pressed uses Ripple in both themes, so its background stays the same when the
                // theme changes.
                Light = (Color)Resources["Ripple"],
                Dark = (Color)Resources["Ripple"]
            })
        });
        commonStates.States.Add(pressed);

        VisualStateGroupList stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);

        // The state groups go in as one more style setter, so each button that uses this style
        // gets them.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });

        return style;
    }
}
