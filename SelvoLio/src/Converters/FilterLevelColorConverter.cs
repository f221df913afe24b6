/*
 * Colors a log-level filter button. When the bound level equals the button's parameter, the level
 * gets its own color; otherwise every button gets the same grey.
 */
using System.Globalization;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Converters;

public class FilterLevelColorConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        string? filterLevel = value as string;
        string? option = parameter as string;

        // Two nulls also count as equal here, and they reach the default arm, giving blue.
        if (filterLevel == option)
        {
            return option switch
            {
                "ERR" or "FTL" => Colors.Red,
                "WRN" => Colors.Orange,
                "INF" => Colors.Green,
                "DBG" => Colors.Gray,
                _ => Colors.Blue
            };
        }
        return Color.FromArgb("#CCCCCC");
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
