/*
 * Builds two Styles in code, one for Border and one for BoxView, each with a light and a dark
 * color read from this view's Resources and passed to AppThemeBindings.Create. Both methods need
 * those color keys loaded before they are called.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class TimeTrackerConfigSettingsView
    {
        private Style CreateBorderStyle()
        {
            var borderStyle = new Style(typeof(Border));

            // The lookups go through this view's Resources, so each key must be present and must
            // hold a Color for the cast to succeed.
            var stroke = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)this.Resources["Gray200"],
                Dark = (Color)this.Resources["Gray500"]
            });

            borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = stroke });
            // The "as IShape" cast gives null instead of throwing if the converter returns
            // something that is not an IShape.
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape });
            borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0d) });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

            return borderStyle;
        }

        private Style CreateBoxViewStyle()
        {
            var boxViewStyle = new Style(typeof(BoxView));

            var color = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // The pair runs opposite to the border's: dark Gray950 in the light theme, light
                // Gray200 in the dark theme.
                Light = (Color)this.Resources["Gray950"],
                Dark = (Color)this.Resources["Gray200"]
            });

            boxViewStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = color });

            return boxViewStyle;
        }
    }
}
