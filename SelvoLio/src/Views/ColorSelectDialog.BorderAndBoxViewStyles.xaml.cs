/*
 * Builds two MAUI styles in code, one for Border and one for BoxView; each reads a light and a
 * dark color from the resources of __root and passes them to AppThemeBindings.Create for its
 * themed property. Both methods read those resources when they are called, so the named keys must
 * already exist by then, and each call returns a new Style.
 */
#nullable disable
#pragma warning disable CA1050 // Declare types in namespaces
namespace SelvoLio.Views;
public partial class ColorSelectDialog
{
    private sealed partial class bro
    {
        internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
        {
            global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
            // The colors are read once, when the method runs, so later changes to these resource
            // entries do not reach a style that is already built. An entry that is not a Color
            // makes the cast throw.
            global::Microsoft.Maui.Graphics.Color lightStroke = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray200"];
            global::Microsoft.Maui.Graphics.Color darkStroke = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray500"];
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = lightStroke,
                    Dark = darkStroke,
                }),
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as Microsoft.Maui.Graphics.IShape,
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0.0),
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                Value = 1.0,
            });
            return style;
        }
        internal global::Microsoft.Maui.Controls.Style CreateBoxViewStyle()
        {
            global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.BoxView));
            global::Microsoft.Maui.Graphics.Color lightColor = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray950"];
            // Gray200 is the Border's light-theme stroke but this BoxView's dark-theme color, so
            // the two styles use it in opposite themes.
            global::Microsoft.Maui.Graphics.Color darkColor = (global::Microsoft.Maui.Graphics.Color)((global::Microsoft.Maui.Controls.VisualElement)__root).Resources["Gray200"];
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.BoxView.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = lightColor,
                    Dark = darkColor,
                }),
            });
            // Only Color is set, so any other BoxView property keeps its default.
            return style;
        }
    }
}
