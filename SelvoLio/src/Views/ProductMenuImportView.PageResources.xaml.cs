/*
 * Supplies the colors and one button style used by ProductMenuImportView as factory methods that
 * each return a boxed object, so callers must cast to Color or Style. Each gray is named after its
 * shared red, green and blue value on the 0 to 255 scale.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ProductMenuImportView : ContentPage
{
    private static class PageResources
    {
        internal static object Gray200() => Color.FromRgb(200, 200, 200);

        internal static object Gray51() => Color.FromRgb(51, 51, 51);

        internal static object White() => Colors.White;

        internal static object Gray33() => Color.FromRgb(33, 33, 33);

        internal static object Gray248() => Color.FromRgb(248, 248, 248);

        internal static object Gray110() => Color.FromRgb(110, 110, 110);

        internal static object Gray172() => Color.FromRgb(172, 172, 172);

        internal static object OutlinedButtonStyle()
        {
            var accent = Color.FromRgb(51, 102, 204);
            // A new Style is built on every call, so each caller gets its own instance rather than
            // a shared one.
            var style = new Style(typeof(Button));
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = accent });
            style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = accent });
            // Each setter value must match its property's type: BorderWidth and FontSize take
            // double, hence 1d and 12d, while CornerRadius takes int.
            style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 12d });
            // Thickness(8, 4) gives 8 on the left and right and 4 on the top and bottom.
            style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(8, 4) });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            return style;
        }

        internal static object Gray225() => Color.FromRgb(225, 225, 225);

        internal static object Gray48() => Color.FromRgb(48, 48, 48);

        /// <summary>
        /// Integer alpha is on the 0 to 255 scale, so 136 is about 53% opacity and 153 is 60%.
        /// </summary>
        internal static object BlackAlpha136() => Color.FromRgba(0, 0, 0, 136);

        internal static object BlackAlpha153() => Color.FromRgba(0, 0, 0, 153);

        internal static object Gray64() => Color.FromRgb(64, 64, 64);

        internal static object Black() => Colors.Black;

        internal static object Gray20() => Color.FromRgb(20, 20, 20);

        internal static object Gray145() => Color.FromRgb(145, 145, 145);

        internal static object BlackAlpha64() => Color.FromRgba(0, 0, 0, 64);

        /// <summary>
        /// Returns the same color as Gray64.
        /// </summary>
        internal static object Gray64Alt() => Color.FromRgb(64, 64, 64);

        internal static object DangerRed() => Color.FromRgb(226, 75, 74);
    }
}
