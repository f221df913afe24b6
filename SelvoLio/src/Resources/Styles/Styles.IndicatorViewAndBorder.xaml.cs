/*
 * Builds one Style for IndicatorView and one for Border, and both styles get their colors from
 * CreateThemeBinding. The Border style also sets a rectangular stroke shape, zero margin and a
 * stroke width of 1.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private Style CreateIndicatorViewStyle()
        {
            var style = new Style(typeof(IndicatorView));
            // The first key in each pair goes in as the light value, so unselected indicators use
            // Gray200 and Gray500.
            style.Setters.Add(new Setter
            {
                Property = IndicatorView.IndicatorColorProperty,
                Value = CreateThemeBinding("Gray200", "Gray500")
            });
            style.Setters.Add(new Setter
            {
                Property = IndicatorView.SelectedIndicatorColorProperty,
                Value = CreateThemeBinding("Gray950", "Gray100")
            });
            return style;
        }

        private Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = CreateThemeBinding("Gray200", "Gray500")
            });
            // Each call creates a new Rectangle, so two Border styles never share a shape
            // instance.
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new Rectangle()
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d
            });
            return style;
        }

        private BindingBase CreateThemeBinding(string lightKey, string darkKey)
        {
            // Both keys are looked up when the style is built, not when the theme changes.
            var light = FindStaticResource(lightKey);
            var dark = FindStaticResource(darkKey);
            return AppThemeValue.Binding(light, dark);
        }

    }
}
