/*
 * Builds two default styles, one for Border and one for BoxView, whose colors are read from the
 * root element's resources and switch with the app theme through AppThemeBinding. Each method
 * first reads its two colors, then adds setters and returns a new Style, so every call yields a
 * fresh instance.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class ProductMenuImportView
    {
        private sealed partial class _DefaultStyles
        {
            internal Style CreateBorderStyle()
            {
                var style = new Style(typeof(Border));
                // Both colors are looked up when the style is built; the cast fails at runtime if
                // either key holds something other than a Color.
                var light = (Color)((VisualElement)__root).Resources["Gray200"];
                var dark = (Color)((VisualElement)__root).Resources["Gray500"];
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = new AppThemeBinding
                    {
                        Light = light,
                        Dark = dark
                    }
                });
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeShapeProperty,
                    Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape
                });
                // A uniform Thickness of 0.0 clears the margin on all four sides.
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Thickness(0.0)
                });
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeThicknessProperty,
                    Value = 1.0
                });
                return style;
            }

            internal Style CreateBoxViewStyle()
            {
                var style = new Style(typeof(BoxView));
                // Gray950 applies in the light theme and Gray200 in the dark theme, where Gray200
                // is the light-theme color in the border style.
                var light = (Color)((VisualElement)__root).Resources["Gray950"];
                var dark = (Color)((VisualElement)__root).Resources["Gray200"];
                style.Setters.Add(new Setter
                {
                    Property = BoxView.ColorProperty,
                    Value = new AppThemeBinding
                    {
                        Light = light,
                        Dark = dark
                    }
                });
                return style;
            }
        }
    }
}
