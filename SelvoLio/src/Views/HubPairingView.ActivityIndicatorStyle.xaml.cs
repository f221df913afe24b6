/*
 * Gives every ActivityIndicator a theme-dependent color: the page's Primary color in light mode
 * and its White color in dark mode.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views
{
    public partial class HubPairingView : ContentPage
    {
        private Style CreateActivityIndicatorStyle()
        {
            var style = new Style(typeof(ActivityIndicator));
            var themeColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Both colors are read from the page's resources when the style is built, so a
                // missing key or a non-Color value throws here.
                Light = (Color)Resources["Primary"],
                Dark = (Color)Resources["White"]
            });
            style.Setters.Add(new Setter
            {
                Property = ActivityIndicator.ColorProperty,
                Value = themeColor
            });
            return style;
        }
    }
}
