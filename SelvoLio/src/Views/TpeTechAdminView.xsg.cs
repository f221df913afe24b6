/*
 * Builds a style that colors activity indicators by app theme, using the "Primary" and "White"
 * color resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

#nullable enable
namespace SelvoLio.Views
{
    public partial class TpeTechAdminView
    {
        private Style CreateActivityIndicatorStyle()
        {
            // Both keys must resolve to Color values through Resources, or the lookup or cast
            // throws.
            var primary = (Color)Resources["Primary"];
            var white = (Color)Resources["White"];

            var style = new Style(typeof(ActivityIndicator));
            // Light theme gets primary and dark theme gets white.
            style.Setters.Add(new Setter
            {
                Property = ActivityIndicator.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = primary, Dark = white })
            });
            return style;
        }
    }
}
