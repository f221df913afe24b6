/*
 * Builds a Border style whose stroke color follows the app theme, with light and dark colors read
 * from the owning page's resources; other setters are fixed values.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Style = Microsoft.Maui.Controls.Style;

namespace SelvoLio.Views;

public partial class WebViewDialog : ContentPage
{
    private sealed class BorderStyleBuilder
    {
        /// <summary>
        /// Must be set before CreateBorderStyle, which reads colors through it.
        /// </summary>
        public WebViewDialog Owner;

        internal Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));

            // Both keys must resolve in Owner.Resources to Color values, or the lookup or cast
            // fails.
            var light = (Color)Owner.Resources["Gray200"];
            var dark = (Color)Owner.Resources["Gray500"];
            var stroke = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });

            style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = stroke });
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

            return style;
        }
    }
}
