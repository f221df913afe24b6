/*
 * Builds the style for the overlay's title labels: bold, centred both ways, with font family and
 * sizes read from resources. FindResource looks in the view's own resources first, then in the
 * application's, so a view-level entry overrides an app-wide one.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

/// <summary>
/// Capture view of the credit card transaction.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreditCardTransactionOverlayView : ContentView
{
    /// <summary>
    /// Builds the label style used for the overlay title: title font, bold, centred,
    /// medium size on phones and large size otherwise.
    /// </summary>
    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.FontFamilyProperty,
            Value = FindResource("TitleFontFamily")
        });

        // Unboxing to double throws if a key is missing (null) or does not hold a double.
        var fontSizeLarge = (double)FindResource("FontSizeLarge");
        var fontSizeMedium = (double)FindResource("FontSizeMedium");
        var fontSize = new OnIdiom<double>
        {
            Default = fontSizeLarge,
            Phone = fontSizeMedium,
            Tablet = fontSizeLarge
        };

        // The cast resolves the idiom once, when the style is built: a phone gets FontSizeMedium,
        // tablets and other idioms get FontSizeLarge.
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = (double)fontSize
        });
        style.Setters.Add(new Setter
        {
            Property = Label.FontAttributesProperty,
            Value = FontAttributes.Bold
        });
        style.Setters.Add(new Setter
        {
            Property = Label.HorizontalTextAlignmentProperty,
            Value = TextAlignment.Center
        });
        style.Setters.Add(new Setter
        {
            Property = Label.VerticalTextAlignmentProperty,
            Value = TextAlignment.Center
        });

        return style;
    }

    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;

        // Reached only when the view's own resources lack the key.
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        // Null lets the font family setter above receive null.
        return null;
    }
}
