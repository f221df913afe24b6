/*
 * Builds in code a Button style for this dialog, with text and background colors that follow the
 * light or dark theme and come from keyed entries in Resources, plus fixed font, corner, padding
 * and margin values. The style also carries a CommonStates visual state group whose Disabled and
 * Pressed states override the two colors. Every key has to resolve from Resources when the method
 * runs, so it must be called after those entries exist.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FontSizeSettingsDialog : ContentPage
{
    private Style CreateButtonStyle()
    {
        // Targeting typeof(Button) lets this style apply only to Button elements and their
        // subclasses.
        var style = new Style(typeof(Button));

        // AppThemeBindings.Create receives an extension holding both theme values, Black for light
        // and White for dark.
        style.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Black"], Dark = Resources["White"] })
        });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray100"], Dark = Resources["Gray600"] })
        });
        // The font family is a fixed alias string, not a resource lookup, so it must match a
        // registered font name.
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so entering it removes the state overrides and restores the base
        // colors above, for example after a press ends.
        var normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray400"], Dark = Resources["Gray200"] })
        });
        disabled.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray200"], Dark = Resources["Gray600"] })
        });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter
        {
            Property = Button.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray950"], Dark = Resources["Gray200"] })
        });
        pressed.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Ripple"], Dark = Resources["Ripple"] })
        });
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);

        // The state groups are attached through a setter, so each button that takes this style
        // gets these states.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }
}
