/*
 * Builds in code a Style for Entry controls on the account settings page. Text and placeholder
 * colors come from the page's Resources, with a Light and a Dark choice each, while the background
 * is transparent and the font family is fixed. The font size is given by the caller, and a
 * Disabled visual state changes only the text color.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AccountSettingsView : ContentPage
{
    /// <summary>
    /// fontSizeNormal is used unchanged as the FontSize value. Every Resources lookup by key must
    /// find its entry, or the indexer throws.
    /// </summary>
    Style CreateEntryStyle(double fontSizeNormal)
    {
        var entryStyle = new Style(typeof(Entry));

        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Black"], Dark = Resources["White"] })
        });
        entryStyle.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = Colors.Transparent
        });
        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.FontFamilyProperty,
            Value = "OpenSansRegular"
        });
        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.FontSizeProperty,
            Value = fontSizeNormal
        });
        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.PlaceholderColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray400"], Dark = Resources["Gray500"] })
        });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so leaving Disabled puts the Entry back on the style's base
        // setters.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        // In the Disabled state only TextColor changes, so the placeholder color, background and
        // font keep their base values.
        disabledState.Setters.Add(new Setter
        {
            Property = Entry.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray300"], Dark = Resources["Gray600"] })
        });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);

        // The state groups are attached as one more setter, so any Entry using this style gets the
        // CommonStates group.
        entryStyle.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });

        return entryStyle;
    }
}
