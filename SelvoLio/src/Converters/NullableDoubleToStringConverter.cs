using System.Globalization;

namespace SelvoLio.Converters;

public class NullableDoubleToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // "value" est la valeur dans le VM (double or null)
        return (value is double d) ? d.ToString(culture) : string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // "value" est la string écrite/collée par l'utilisateur dans l'Entry
        var s = value as string;
        // Whitespace-only input counts as empty and clears the bound value to null.
        if (string.IsNullOrWhiteSpace(s))
            return null; // vider la saisie => null

        // Tries the binding culture first, then the invariant culture, so "3.5" still parses where
        // the comma is the decimal separator. NumberStyles.Any also accepts currency symbols; the
        // culture's thousands separators are accepted only once both parses fail.
        if (double.TryParse(s, NumberStyles.Any & ~NumberStyles.AllowThousands, culture, out var val))
            return val;

        if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
            return val;

        if (double.TryParse(s, NumberStyles.Any, culture, out val))
            return val;

        // parsing invalide -> null
        return null;
    }
}
