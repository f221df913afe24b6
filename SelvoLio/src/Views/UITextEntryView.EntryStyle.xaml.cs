/*
 * Builds, in code, a Style for Entry controls whose colors and font size come from this view's
 * Resources, with light and dark values paired through AppThemeBindings.Create. Base setters fix
 * text color, transparent background, font and placeholder color, and a CommonStates group changes
 * the text color while the entry is disabled.
 */
#nullable enable
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UITextEntryView : ContentView
{
    /// <summary>
    /// Returns a new Style on each call; nothing here applies it to a control.
    /// </summary>
    private Style CreateEntryStyle()
    {
        var entryStyle = new Style(typeof(Entry));

        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = Resources["Black"],
                Dark = Resources["White"]
            })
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

        // The unboxing cast needs FontSizeNormal to hold a double; a boxed int would throw
        // InvalidCastException.
        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.FontSizeProperty,
            Value = (double)Resources["FontSizeNormal"]
        });

        entryStyle.Setters.Add(new Setter
        {
            Property = Entry.PlaceholderColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = Resources["Gray400"],
                Dark = Resources["Gray500"]
            })
        });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so leaving Disabled lets the style's base text color apply again.
        var normalState = new VisualState { Name = "Normal" };
        commonStates.States.Add(normalState);

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Entry.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = Resources["Gray300"],
                Dark = Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);

        // The state groups go in through a setter so every Entry using this style receives them.
        entryStyle.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = stateGroups
        });

        return entryStyle;
    }
}
