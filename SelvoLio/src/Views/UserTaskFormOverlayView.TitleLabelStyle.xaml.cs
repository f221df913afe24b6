/*
 * Builds the Label style for the overlay's title: bold, centred text in one font, sized from a
 * resource that is looked up in the view's own resources first and then in the application's.
 * Phones get the medium size and every other idiom gets the large one.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class UserTaskFormOverlayView : ContentView
{
    private Style CreateTitleLabelStyle()
    {
        // A missing key gives 0 here, and that 0 becomes the font size.
        double fontSizeLarge = FindResource<double>("FontSizeLarge");
        double fontSizeMedium = FindResource<double>("FontSizeMedium");

        return new Style(typeof(Label))
        {
            Setters = 
            {
                new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = "NunitoRegular"
                },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? fontSizeMedium : fontSizeLarge
                },
                new Setter
                {
                    Property = Label.FontAttributesProperty,
                    Value = FontAttributes.Bold
                },
                new Setter
                {
                    Property = Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center
                },
                new Setter
                {
                    Property = Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center
                }
            }
        };
    }

    private T FindResource<T>(string key)
    {
        // The view's own dictionary wins over the application's, and with no current application
        // only the local lookup runs.
        if (Resources.TryGetValue(key, out var value)
            || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
        {
            // Unboxing fails if the stored type differs, for example a boxed int requested as
            // double.
            return (T)value;
        }

        // A key found in neither dictionary returns default(T).
        return default!;
    }
}
