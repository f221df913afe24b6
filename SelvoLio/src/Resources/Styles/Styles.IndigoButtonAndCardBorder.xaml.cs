/*
 * Builds two MAUI Style objects in code for the partial StylesDictionary. One is an indigo button
 * style layered on an existing overlay button style. The other is a rounded card border style
 * whose stroke and background colors come from AppThemeValue.Binding. Both methods look up named
 * resources through FindStyleResource, so those keys must resolve when the methods run.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary
    {
        /// <summary>
        /// Button style based on CalculatorOverlayButtonStyle, filled and bordered with IndigoPrimary and white text.
        /// </summary>
        internal Style CreateIndigoOverlayButtonStyle()
        {
            // BasedOn inherits the setters of CalculatorOverlayButtonStyle, and the setters added
            // below override only background, text and border colors; the cast throws if the
            // looked-up resource is not a Style.
            var style = new Style(typeof(Button))
            {
                BasedOn = (Style)FindStyleResource("CalculatorOverlayButtonStyle")
            };
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStyleResource("IndigoPrimary") });
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.White });
            style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = FindStyleResource("IndigoPrimary") });
            return style;
        }

        /// <summary>
        /// Rounded card border whose stroke and background follow the app theme.
        /// </summary>
        internal Style CreateCardBorderStyle()
        {
            var style = new Style(typeof(Border));
            // OnIdiom gives 10 units of padding on each side on phones and 14 on every other
            // idiom.
            style.Setters.Add(new Setter
            {
                Property = Border.PaddingProperty,
                Value = new OnIdiom<Thickness> { Default = new Thickness(14d), Phone = new Thickness(10d) }
            });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeValue.Binding(FindStyleResource("Gray200"), FindStyleResource("Gray700"))
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeValue.Binding(FindStyleResource("White"), FindStyleResource("Gray900"))
            });
            // A CornerRadius built from one value rounds all four corners by 12.
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new RoundRectangle { CornerRadius = new CornerRadius(12d) }
            });
            return style;
        }

    }
}
