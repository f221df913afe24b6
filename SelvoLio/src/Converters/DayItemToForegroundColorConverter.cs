/*
 * Chooses a text color string for a calendar day cell from its DateItem and the application's
 * requested theme. Days inside the shown month get one light/dark pair and days outside it get a
 * grey pair. Anything that is not a DateItem falls back to the in-month pair.
 */
using SelvoLio.ViewModels;
using System.Globalization;

namespace SelvoLio.Converters;

public class DayItemToForegroundColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Light is the default when no application instance exists, so a color is still returned.
        var theme = AppTheme.Light;
        if (Application.Current != null)
            theme = Application.Current.RequestedTheme;
        
        if (value != null)
        {
            var dateItem = value as DateItem;
            if (dateItem != null)
            {
                var d = (DateItem)value;
                try
                {
                    if(d.IsInMonth)
                        return theme == AppTheme.Light ? "#000000" : "#FFFFFF";
                    
                    return theme == AppTheme.Light ? "#C8C8C8" : "#919191"; // Gris 
                }
                catch { }

                return theme == AppTheme.Light ? "#000000" : "#FFFFFF";
            }
        }

        return theme == AppTheme.Light ? "#000000" : "#FFFFFF";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
