/*
 * Builds code-defined styles for the Label and Border parts of UIChoiceEntryView, pairing each
 * color with a light and a dark value taken from the view's own Resources. Each call returns a new
 * Style, so the caller decides where it is stored and applied.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UIChoiceEntryView : ContentView
    {
        /// <summary>
        /// Sets a theme-aware text color, the font family, zero padding and margin, and the given
        /// font size. It then attaches a CommonStates group so disabled labels switch to grayer
        /// colors.
        /// </summary>
        private Style CreateLabelStyle(double fontSizeNormal)
        {
            Style style = new Style(typeof(Label));

            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // These keys must exist in Resources and hold Color values, or the lookup or
                    // cast fails while the style is being built.
                    Light = (Color)Resources["Gray900"],
                    Dark = (Color)Resources["White"]
                })
            });
            style.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            style.Setters.Add(new Setter
            {
                Property = Label.PaddingProperty,
                Value = new Thickness(0)
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0)
            });
            style.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = fontSizeNormal
            });

            // Has no setters: moving to Normal removes the Disabled setters, so the text color
            // returns to the base setter above. Without this state, the gray color would remain
            // after the label is enabled again.
            VisualState normalState = new VisualState { Name = "Normal" };

            VisualState disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray300"],
                    Dark = (Color)Resources["Gray600"]
                })
            });

            // The group and state names must match the names the visual state manager uses when
            // the enabled state changes.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);

            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });

            return style;
        }

        /// <summary>
        /// Gives borders a theme-aware 1-unit stroke with square corners and no margin.
        /// </summary>
        private Style CreateBorderStyle()
        {
            Style style = new Style(typeof(Border));

            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)Resources["Gray200"],
                    Dark = (Color)Resources["Gray500"]
                })
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new Rectangle()
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0)
            });
            // Written as 1.0 so the stored value is a double, which is the property's type.
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1.0
            });

            return style;
        }
    }
}
