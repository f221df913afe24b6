/*
 * Builds a Button style with a fixed height, a one-unit border and single-line text, taking its
 * colors and font size from named resources; each color setter passes a pair of resource lookups
 * to AppThemeValue.Binding.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal object CreateLightBorderedButtonStyle()
            {
                var buttonStyle = new Style(typeof(Button));
                // Phones get 44 units; every other idiom falls back to 48.
                buttonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = new OnIdiom<double> { Default = 48d, Phone = 44d } });
                buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 10 });
                // Thickness(8, 0) gives 8 units left and right and none top and bottom.
                buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(8d, 0d) });
                buttonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
                // Long labels are cut at the end instead of wrapping onto a second line.
                buttonStyle.Setters.Add(new Setter { Property = Button.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
                buttonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = AppThemeValue.Binding(FindResource("Gray200"), FindResource("Gray700")) });
                buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppThemeValue.Binding(FindResource("Gray025"), FindResource("Gray750")) });
                buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = AppThemeValue.Binding(FindResource("Gray900"), FindResource("White")) });
                buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = FindResource("FontSizeNormal") });
                return buttonStyle;
            }

        }
    }
}
