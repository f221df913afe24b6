/*
 * Builds a Button style in code for this page. Its base setters give colors that follow the light
 * or dark theme, plus a fixed font, corner radius, padding and zero margin. A CommonStates
 * visual-state group then replaces the text and background colors while a button is disabled or
 * pressed. ThemeValue produces every theme-dependent color from a pair of page resource keys.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TpeTechAdminView : ContentPage
{
    private Style CreateButtonStyle()
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        // The resource is passed through uncast, so "FontSizeNormal" must already hold a value the
        // font size accepts.
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // This state has no setters, so a button leaving Disabled or Pressed goes back to the
        // style's base colors.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue("Gray950", "Gray200") });
        // The same resource key is used for both themes, so the pressed background does not change
        // with the theme.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    /// <summary>
    /// Both keys must name Color resources in this page's Resources, or the casts fail.
    /// </summary>
    private BindingBase ThemeValue(string lightKey, string darkKey)
    {
        var extension = new AppThemeBindingExtension
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        };
        return AppThemeBindings.Create(extension);
    }
}
