/*
 * Builds a Label style whose text color follows the light or dark app theme using colors from the
 * root view's Resources, with fixed font family, zero padding and margin, and a font size taken
 * from double0. A CommonStates visual state group swaps in dimmer theme colors while a label is
 * disabled.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UINumericEntryView : ContentView
{
    private sealed partial class bok(UINumericEntryView __root)
    {
        internal Style CreateLabelStyle()
        {
            var style = new Style(typeof(Label));

            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Each key must exist in the root's Resources and hold a Color, or the lookup
                    // or cast fails.
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"]
                })
            });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double0 });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // The empty Normal state lets a label leave Disabled and fall back to the style's base
            // text color.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabled);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            // Attaching the group list through a style setter gives every label using this style
            // the Disabled behavior.
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

            return style;
        }
    }
}
