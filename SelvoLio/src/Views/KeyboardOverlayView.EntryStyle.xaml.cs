/*
 * Builds a Style for Entry controls in code, with theme-dependent text and placeholder colors
 * taken from this view's Resources, a transparent background, a fixed font family, a
 * caller-supplied font size, and a CommonStates group that changes the text color while disabled.
 * Each call creates a new Style and reads the resources at that moment.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class KeyboardOverlayView
    {
        private Style CreateEntryStyle(double fontSizeNormal)
        {
            var style = new Style(typeof(Entry));

            style.Setters.Add(new Setter
            {
                Property = Entry.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The cast fails if the resource under this key is not a Color.
                    Light = (Color)Resources["Black"],
                    Dark = (Color)Resources["White"]
                })
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = Colors.Transparent
            });
            style.Setters.Add(new Setter
            {
                Property = Entry.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            // The size comes from the parameter rather than a resource, so each caller picks it.
            style.Setters.Add(new Setter
            {
                Property = Entry.FontSizeProperty,
                Value = fontSizeNormal
            });
            style.Setters.Add(new Setter
            {
                Property = Entry.PlaceholderColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray400"],
                    Dark = (Color)Resources["Gray500"]
                })
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // Normal has no setters, so when an Entry leaves Disabled its text color falls back to
            // the style's TextColor setter above.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter
            {
                Property = Entry.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray300"],
                    Dark = (Color)Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabled);

            // Because the groups are set through a style setter, every Entry using this style gets
            // the same disabled behavior.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList { commonStates }
            });

            return style;
        }
    }
}
