/*
 * Picks a button background from a bool and the requested theme: true gives a hex string that
 * depends on the theme, while false or null gives Colors.Red in both themes.
 */
using System.Globalization;
namespace SelvoLio.Converters;

public class InverseBoolToSelectedBackgroundButtonColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var theme = AppTheme.Light;
        if (Application.Current != null)
            theme = Application.Current.RequestedTheme;
        
        // The cast assumes a bool, so a non-null value of another type throws
        // InvalidCastException.
        if (value != null && (bool)value)
        {
            return theme == AppTheme.Light ? "#FFFFFF" : "#000000";
        }
        else
        {
            try
            {
                return theme == AppTheme.Light ? Colors.Red : Colors.Red;
                }
            catch
            {
                
            }
            return "#3E8EED"; // Bleu
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
