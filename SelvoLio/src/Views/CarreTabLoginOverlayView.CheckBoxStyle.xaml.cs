/*
 * Builds a CheckBox style whose color follows the light or dark theme, with colors read from
 * __root's resources; a CommonStates group swaps in a gray pair while the box is disabled.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{
    private sealed partial class BindingsTrampoline27
    {
        internal Style getT2()
        {
            Style checkBoxStyle = new Style(typeof(CheckBox));

            checkBoxStyle.Setters.Add(new Setter
            {
                Property = CheckBox.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // These lookups run on each getT2 call, so every key must already exist in
                    // __root.Resources and hold a Color, or the indexer or cast throws.
                    Light = (Color)__root.Resources["Primary"],
                    Dark = (Color)__root.Resources["White"]
                })
            });

            // The empty Normal state lets leaving Disabled drop the gray setter, so the base color
            // applies again.
            VisualState normalState = new VisualState { Name = "Normal" };

            VisualState disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = CheckBox.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });

            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);

            VisualStateGroupList stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);

            // Attaching the groups through a style setter gives them to every CheckBox that uses
            // this style.
            checkBoxStyle.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = stateGroups
            });

            return checkBoxStyle;
        }
    }
}
