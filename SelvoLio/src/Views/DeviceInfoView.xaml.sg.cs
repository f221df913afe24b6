/*
 * Builds two styles in code for the page: one for Border frames and one for BoxView separators.
 * Both take their colours from named entries in the page's Resources, so those keys must be
 * present, and hold Color values, before either method is called.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class DeviceInfoView : ContentPage
    {
        internal Style CreateFramedBorderStyle()
        {
            Style style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The Light and Dark values are chosen by the app's current theme, and each
                    // cast fails if its resource isn't a Color.
                    Light = (Color)Resources["Gray200"],
                    Dark = (Color)Resources["Gray500"]
                })
            });
            // A plain Rectangle gives square corners, and with zero margin and a stroke of 1.0 the
            // frame is a thin flush outline.
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1.0 });
            return style;
        }

        internal Style CreateSeparatorStyle()
        {
            Style style = new Style(typeof(BoxView));
            style.Setters.Add(new Setter
            {
                Property = BoxView.ColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Gray200 is the Light value in the border style but the Dark value here.
                    Light = (Color)Resources["Gray950"],
                    Dark = (Color)Resources["Gray200"]
                })
            });
            return style;
        }
    }
}
