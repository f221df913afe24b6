/*
 * Builds a Style for Border controls from colors in __root's resources: a stroke color that
 * follows the app theme, a rectangle stroke shape, zero margin and a stroke thickness of 1. Each
 * call makes a new Style.
 */
namespace SelvoLio.Views
{
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Shapes;
    using Microsoft.Maui.Graphics;

    public partial class FontSizeSettingsDialog : ContentPage
    {
        private sealed partial class bpl
        {
            internal Style adss()
            {
                var style = new Style(typeof(Border));

                // Both color keys must already be in __root's resources as Color values; otherwise
                // the lookup or the cast throws.
                var gray200 = (Color)__root.Resources["Gray200"];
                var gray500 = (Color)__root.Resources["Gray500"];

                // The stroke uses gray200 under the light theme and gray500 under the dark theme.
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray200, Dark = gray500 })
                });
                // The "as IShape" cast leaves the value null if the converter returns anything
                // other than an IShape.
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeShapeProperty,
                    Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape
                });
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Microsoft.Maui.Thickness(0.0)
                });
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeThicknessProperty,
                    Value = 1.0
                });

                return style;
            }
        }
    }
}
