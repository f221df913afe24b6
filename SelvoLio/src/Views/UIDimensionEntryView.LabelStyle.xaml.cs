/*
 * Builds a Label style for this view in code, reading colors and the font size from the view's own
 * Resources, so those keys must be present before CreateLabelStyle runs. Base setters fix a themed
 * text color, a font, zero padding and margin, and a size. A CommonStates visual-state group then
 * dims the text while the label is disabled.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UIDimensionEntryView : ContentView
    {
        private Style CreateLabelStyle()
        {
            Style style = new Style(typeof(Label));

            Setter textColorSetter = new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Each lookup is cast directly, so each color resource must hold a Color and
                    // FontSizeNormal a double, or the cast throws.
                    Light = (Color)Resources["Gray900"],
                    Dark = (Color)Resources["White"]
                })
            };
            style.Setters.Add(textColorSetter);

            Setter fontFamilySetter = new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = "OpenSansRegular"
            };
            style.Setters.Add(fontFamilySetter);

            Setter paddingSetter = new Setter
            {
                Property = Label.PaddingProperty,
                Value = new Thickness(0d)
            };
            style.Setters.Add(paddingSetter);

            Setter marginSetter = new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            };
            style.Setters.Add(marginSetter);

            Setter fontSizeSetter = new Setter
            {
                Property = Label.FontSizeProperty,
                Value = (double)Resources["FontSizeNormal"]
            };
            style.Setters.Add(fontSizeSetter);

            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

            // Normal has no setters: entering it drops the Disabled setters, so the text color
            // falls back to the base themed setter above.
            VisualState normalState = new VisualState { Name = "Normal" };
            commonStates.States.Add(normalState);

            VisualState disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Disabled changes only the text color, still split by light and dark theme,
                    // and the other base setters stay in force.
                    Light = (Color)Resources["Gray300"],
                    Dark = (Color)Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabledState);

            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // The state groups are attached through an ordinary setter, so they apply to any Label
            // that uses this style.
            Setter visualStateGroupsSetter = new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            };
            style.Setters.Add(visualStateGroupsSetter);

            return style;
        }
    }
}
