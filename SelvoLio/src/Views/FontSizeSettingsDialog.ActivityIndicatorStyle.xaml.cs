/*
 * Builds a style for activity indicators on the font size dialog page, setting their color from a
 * light and a dark theme value looked up in the page's resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;
#nullable enable
namespace SelvoLio.Views
{
    public partial class FontSizeSettingsDialog : ContentPage
    {
        private Style CreateActivityIndicatorStyle()
        {
            var style = new Style(typeof(ActivityIndicator));
            style.Setters.Add(new Setter
            {
                Property = ActivityIndicator.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both entries are read from this page's Resources and cast to Color, so each
                    // key must be present and hold a Color value.
                    Light = (Color)Resources["Primary"],
                    Dark = (Color)Resources["White"]
                })
            });
            return style;
        }
    }
}
