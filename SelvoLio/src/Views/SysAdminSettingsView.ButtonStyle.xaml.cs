/*
 * Builds the page's default Button style in code, with base setters for colors, font, size, corner
 * radius, padding and margin. It also adds a CommonStates visual state group that changes the
 * colors when a button is disabled or pressed. Every color comes from ThemeColor, which reads a
 * light and a dark Color from the page's Resources and turns the pair into a theme binding through
 * AppThemeBindings.Create. So every referenced resource key must already be in Resources when
 * CreateButtonStyle runs.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SysAdminSettingsView : ContentPage
{
    #region Button Style
    /// <summary>
    /// Default button style of the page with its common visual states
    /// </summary>
    private Style CreateButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        // The font size is taken from Resources as an untyped object, so there is no cast here and
        // the stored value must suit FontSizeProperty.
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

        // The group and state names match the ones the visual state manager switches between for
        // buttons, so renaming them would stop these states from applying.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters, so a button in this state falls back to the base setters above.
        var normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        // Both themes use the same "Ripple" key, so the pressed background looks the same in light
        // and dark themes.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

        return style;
    }

    /// <summary>
    /// Each value is cast to Color, so a resource of any other type throws InvalidCastException
    /// while the style is being built.
    /// </summary>
    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey) =>
        AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources[lightKey], Dark = (Color)Resources[darkKey] });
    #endregion Button Style
}
