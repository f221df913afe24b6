/*
 * Builds an ActivityIndicator style whose color follows the app theme, taking the light and dark
 * colors from this page's resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class DeviceInfoView : ContentPage
    {
        private Style CreateActivityIndicatorStyle()
        {
            // Both keys must exist in Resources and hold Color values, or the lookup or cast
            // fails.
            Color light = (Color)Resources["Primary"];
            Color dark = (Color)Resources["White"];

            Style style = new Style(typeof(ActivityIndicator));
            style.Setters.Add(new Setter
            {
                Property = ActivityIndicator.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = light,
                    Dark = dark
                })
            });
            return style;
        }
    }
}
