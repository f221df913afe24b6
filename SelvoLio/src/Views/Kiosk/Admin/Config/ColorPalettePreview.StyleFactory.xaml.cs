/*
 * Builds the MAUI styles the palette preview uses for its labels and borders, and sets their
 * colors from Light/Dark pairs of resources in __root.Resources. Each method returns a new Style
 * and never applies or registers it. The label style pairs its base setters with a CommonStates
 * group of Normal and Disabled. The border style has only plain setters.
 */
namespace SelvoLio.Views.Kiosk.Admin.Config;

public partial class ColorPalettePreview : global::Microsoft.Maui.Controls.ContentView
{
    private sealed partial class StyleFactory
    {
        /// <summary>
        /// Returns a new implicit Label style, so a caller gets a separate Style object each time
        /// it calls this.
        /// </summary>
        internal global::Microsoft.Maui.Controls.Style CreateLabelStyle()
        {
            var labelStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
            // Text color follows the app theme: Gray900 in light mode and White in dark, wrapped
            // by AppThemeBindings.Create.
            labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Each lookup is a direct cast, so a resource that is not a Color throws
                    // InvalidCastException while the style is built.
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray900"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["White"],
                }),
            });
            labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                Value = "OpenSansRegular",
            });
            labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.PaddingProperty,
                Value = new global::Microsoft.Maui.Thickness(0),
            });
            // Margin is declared on View rather than Label, so the setter names
            // View.MarginProperty.
            labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0),
            });
            labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                Value = double0,
            });

            // Normal has no setters, so a label in that state shows the base setters above.
            var normalState = new global::Microsoft.Maui.Controls.VisualState { Name = "Normal" };
            var disabledState = new global::Microsoft.Maui.Controls.VisualState { Name = "Disabled" };
            // When a label has IsEnabled false, VisualStateManager moves it to Disabled and its
            // text turns Gray300 in light mode or Gray600 in dark.
            disabledState.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray300"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"],
                }),
            });

            // CommonStates is the group name VisualStateManager uses for the Normal and Disabled
            // states.
            var commonStates = new global::Microsoft.Maui.Controls.VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);

            var visualStateGroups = new global::Microsoft.Maui.Controls.VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // The state groups are attached through a setter, so each label that takes this style
            // also gets the Normal/Disabled behavior.
            labelStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups,
            });
            return labelStyle;
        }

        /// <summary>
        /// Returns a new Border style with a theme-dependent stroke: Gray200 in light mode, Gray500
        /// in dark.
        /// </summary>
        internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
        {
            var borderStyle = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
            borderStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray200"],
                    Dark = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray500"],
                }),
            });
            borderStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // A plain Rectangle stroke shape gives square corners.
                Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                Value = new global::Microsoft.Maui.Controls.Shapes.Rectangle(),
            });
            borderStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0),
            });
            borderStyle.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // The d suffix makes the value a double, the type of StrokeThickness.
                Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                Value = 1d,
            });
            return borderStyle;
        }
    }
}
