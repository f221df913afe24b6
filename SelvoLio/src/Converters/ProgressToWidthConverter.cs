using System.Globalization;

namespace SelvoLio.Converters;

public class ProgressToWidthConverter : IValueConverter
{
    private const double MaxWidth = 416; // Do not MODIFY this value, it is a fixed width for the progress bar

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if(value is double progress)
        {
            // Progress is a 0 to 1 fraction. Example: 0.25 × 416 = 104. Values outside that range
            // are not clamped.
            return progress * MaxWidth;
        }
        // Anything but a double, including an int or null, draws the bar at full width.
        return MaxWidth; // Default width if value is not valid
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
