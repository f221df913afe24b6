/*
 * Builds a Button style for this page whose colors follow the light or dark app theme.
 * CreateButtonStyle sets base values plus Disabled and Pressed states, and gets each color pair
 * from ThemeColor, which reads both colors from the page's Resources, so those keys must exist
 * before the style is built.
 */
using SelvoLio.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class WebViewDialog : ContentPage
{
    private Style CreateButtonStyle()
    {
        // Only the colors go through ThemeColor; the font size is read once from Resources and
        // does not follow the theme.
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // The empty Normal state gives the visual state manager a state to return to, which drops
        // the Disabled or Pressed setters and restores the base values above.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        // Both keys are the same, so the pressed background stays the same in both themes.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }

    /// <summary>
    /// Each key is looked up when this is called; a missing key makes the indexer throw, and a
    /// resource that is not a Color fails the cast.
    /// </summary>
    private BindingBase ThemeColor(string lightKey, string darkKey)
    {
        var extension = new AppThemeBindingExtension
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        };
        return AppThemeBindings.Create(extension);
    }
}
