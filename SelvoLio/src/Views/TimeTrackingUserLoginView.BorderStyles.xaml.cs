/*
 * Builds two code-side styles for this page. One is for Border and one is for BoxView, and each
 * takes its light and dark theme colors from the page's own resources. Each call returns a new
 * Style and applies nothing by itself.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserLoginView : ContentPage
{
    private Style CreateBorderStyle()
    {
        // Gray200 and Gray500 must exist in this page's Resources as Color values, or the lookup
        // or cast throws.
        var stroke = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray200"],
            Dark = (Color)Resources["Gray500"]
        });

        var style = new Style(typeof(Border));
        style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = stroke });
        // A plain Rectangle gives square corners, drawn with a one-unit stroke and zero margin.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        return style;
    }

    private Style CreateBoxViewStyle()
    {
        // Gray950 and Gray200 must also be Color resources on this page; Gray200 serves here as
        // the dark-theme color, not the light one.
        var color = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray950"],
            Dark = (Color)Resources["Gray200"]
        });

        var style = new Style(typeof(BoxView));
        style.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = color });
        return style;
    }
}
