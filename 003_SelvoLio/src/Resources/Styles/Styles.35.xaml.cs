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
            style.Setters.Add(new Setter
            {
                Property = Border.PaddingProperty,
                Value = new OnIdiom<Thickness> { Default = new Thickness(14d), Phone = new Thickness(10d) }
            });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = new AppThemeBinding { Light = FindStyleResource("Gray200"), Dark = FindStyleResource("Gray700") }
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = new AppThemeBinding { Light = FindStyleResource("White"), Dark = FindStyleResource("Gray900") }
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new RoundRectangle { CornerRadius = new CornerRadius(12d) }
            });
            return style;
        }

        /// <summary>
        /// Looks up the key in this dictionary first, then in the application's resources, so a
        /// local entry shadows an application-wide one with the same key.
        /// </summary>
        private object FindStyleResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // An absent key throws rather than returning null, so a missing colour or base style
            // fails when the style is built, not later as a blank setter.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
