/*
 * Builds, in code, the Style objects for the user task form's entries and labels. Colours follow
 * the app theme, and label size follows the device type. Every resource key used here must be
 * reachable from this view's Resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using SelvoLio.Services;

namespace SelvoLio.Views;

/// <summary>
/// Formular View for creating/editing UserTasks
/// </summary>
public partial class UserTaskFormOverlayView : ContentView
{
    /// <summary>
    /// Style des champs de saisie du formulaire (couleurs selon le thème, état désactivé).
    /// </summary>
    private Style CreateEntryStyle()
    {
        // The Normal state has no setters, so an enabled entry uses the style's own theme-aware
        // colours.
        var normalState = new VisualState { Name = "Normal" };

        // When the entry is disabled, its text turns gray: Gray300 in light theme and Gray600 in
        // dark.
        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Entry.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray300"], Dark = Resources["Gray600"] })
        });

        // The group and state names must be CommonStates, Normal and Disabled, the names the
        // VisualStateManager switches on.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normalState);
        commonStates.States.Add(disabledState);

        var visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);

        var style = new Style(typeof(Entry));
        style.Setters.Add(new Setter
        {
            Property = Entry.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Black"], Dark = Resources["White"] })
        });
        // A transparent background lets the surrounding form container show through the entry.
        style.Setters.Add(new Setter { Property = BackgroundColorProperty, Value = Colors.Transparent });
        style.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        style.Setters.Add(new Setter
        {
            Property = Entry.PlaceholderColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray400"], Dark = Resources["Gray500"] })
        });
        // The state groups are attached through the style, so every entry using it gets the
        // disabled colour change.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });

        return style;
    }

    /// <summary>
    /// Style des libellés du formulaire (taille selon le type d'appareil).
    /// </summary>
    private Style CreateLabelStyle()
    {
        // Phones get FontSizeNormal, and every other idiom, including tablet and desktop, gets
        // FontSizeMedium.
        var fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
            ? Resources["FontSizeNormal"]
            : Resources["FontSizeMedium"];

        var style = new Style(typeof(Label));
        // A six-unit left margin indents labels slightly from the form edge.
        style.Setters.Add(new Setter { Property = MarginProperty, Value = new Thickness(6, 0, 0, 0) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });

        return style;
    }
}
