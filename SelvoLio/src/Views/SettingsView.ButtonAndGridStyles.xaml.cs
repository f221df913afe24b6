/*
 * Builds two styles in code for the settings view: one for buttons and one for grids. Their
 * colours are read from the view's Resources by key when the method runs, so those keys must
 * already exist, and each light/dark pair is turned into a theme binding by
 * AppThemeBindings.Create. The button style also carries its own visual state group, so its
 * pressed and disabled looks come with the style.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SettingsView
{
    private Style CreateButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
        // The two-value Thickness means 0 left and right and 10 top and bottom.
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d, 10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray900"], Dark = Resources["White"] })
        });

        // Normal sets opacity back to 1 so the button returns to full opacity after being
        // Disabled.
        var normal = new VisualState { Name = "Normal" };
        normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        // A disabled button keeps its transparent background and fades to 25% opacity.
        disabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 });

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
        pressed.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray950"], Dark = Resources["Gray200"] })
        });
        // Ripple is used for both themes, so the pressed background is the same in light and dark.
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Ripple"], Dark = Resources["Ripple"] })
        });

        // The group and state names must match the names MAUI's VisualStateManager uses, because a
        // state with any other name is never entered.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normal);
        commonStates.States.Add(disabled);
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);

        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
        return style;
    }

    private Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray025"], Dark = Resources["Gray600"] })
        });
        // Margin and padding are set to zero so the grid adds no spacing around its content.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }
}
