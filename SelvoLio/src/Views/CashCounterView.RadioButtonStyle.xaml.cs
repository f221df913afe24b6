/*
 * Builds, in code, a Style for the page's RadioButtons with a transparent background, light and
 * dark theme text and border colors, a font family and size, and a Disabled visual state that
 * grays the text. Each value is read from the page's Resources when the method runs, so the
 * Gray300, Gray600, Black, White, DefaultFontFamily and FontSizeNormal entries must be reachable
 * at that point.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Représente une page permettant de compter les espèces dans la caisse
/// </summary>
public partial class CashCounterView : ContentPage
{
    /// <summary>
    /// Construit le style des boutons radio de la page
    /// </summary>
    private Style CreateRadioButtonStyle()
    {
        // The Normal state has no setters; it exists so that leaving Disabled drops the gray text
        // and the style's own colors apply again.
        var normalState = new VisualState { Name = "Normal" };

        var disabledState = new VisualState { Name = "Disabled" };
        // Overrides the text color only while disabled: Gray300 in the light theme and Gray600 in
        // the dark theme.
        disabledState.Setters.Add(new Setter
        {
            Property = RadioButton.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray300"], Dark = Resources["Gray600"] })
        });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normalState);
        commonStates.States.Add(disabledState);

        var visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);

        var style = new Style(typeof(RadioButton));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundProperty,
            Value = Brush.Transparent
        });
        style.Setters.Add(new Setter
        {
            Property = RadioButton.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Black"], Dark = Resources["White"] })
        });
        style.Setters.Add(new Setter
        {
            Property = RadioButton.BorderColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Black"], Dark = Resources["White"] })
        });
        style.Setters.Add(new Setter
        {
            Property = RadioButton.FontFamilyProperty,
            Value = Resources["DefaultFontFamily"]
        });
        style.Setters.Add(new Setter
        {
            Property = RadioButton.FontSizeProperty,
            Value = Resources["FontSizeNormal"]
        });
        // Setting the state groups through the style gives each styled RadioButton the Normal and
        // Disabled states.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = visualStateGroups
        });

        return style;
    }
}
