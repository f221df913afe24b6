/*
 * Shows a non-empty string value unchanged. Null, empty or non-string values are replaced by the
 * binding's string parameter, or by a fixed fallback text when there is none. ConvertBack always
 * yields null.
 */
using System.Globalization;

namespace SelvoLio.Converters; 

public class NullOrEmptyToDefaultConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var defaultText = parameter as string ?? "Test message ";
       
        if(!String.IsNullOrEmpty(value as string))
            return value;
        return defaultText;

    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        
        return null;
    }
}
