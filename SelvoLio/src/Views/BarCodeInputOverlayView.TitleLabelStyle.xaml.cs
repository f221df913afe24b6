/*
 * Builds a bold, centred title Label style whose font size depends on the device type: phones get
 * the medium size, and tablets and other devices get the large size.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

public partial class BarCodeInputOverlayView : ContentView
{
    private static Style CreateTitleLabelStyle(double fontSizeLarge, double fontSizeMedium)
    {
        var fontSize = new OnIdiom<double>
        {
            Default = fontSizeLarge,
            Phone = fontSizeMedium,
            Tablet = fontSizeLarge
        };

        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        // The cast picks the value for the current device once, when the style is built; for
        // example, with sizes 24 and 18 a phone stores 18.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)fontSize });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        return style;
    }
}
