/*
 * Builds, in code, a style for Border controls with a thin rounded outline, no margin, and stroke
 * and background colors taken from the view's Resources and wrapped in theme bindings. The
 * resource lookups run when the method is called, so those keys must already be loaded.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UserSelectOverlayView
    {
        private Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));

            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both themes use Gray200, so the outline color stays the same in light and
                    // dark mode.
                    Light = (Color)Resources["Gray200"],
                    Dark = (Color)Resources["Gray200"],
                }),
            });

            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new RoundRectangle { CornerRadius = new CornerRadius(5) },
            });

            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0),
            });

            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1.0,
            });

            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The background follows the theme: White in light mode, Black in dark mode.
                    Light = (Color)Resources["White"],
                    Dark = (Color)Resources["Black"],
                }),
            });

            return style;
        }
    }
}
