/*
 * Turns a string code into a label for display: three known codes map to fixed French names, and
 * any other string or non-string value is passed through unchanged.
 */
using System.Globalization;

namespace SelvoLio.Converters;

public class BrandIdToBrandNameConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is string brandId)
        {
            return brandId switch
            {
                "701" => "Produit",
                "707" => "Marchandise",
                "706" => "Service",
                _ => value
            };
        }

        return value;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // ConvertBack does not restore the code, so the label is returned as is.
        return value;
    }
}
