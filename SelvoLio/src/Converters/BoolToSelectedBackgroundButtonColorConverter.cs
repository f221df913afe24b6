using System;
using System.Globalization;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters
{
  public class BoolToSelectedBackgroundButtonColorConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
      // Uses the user-chosen theme and defaults to Light when there is no application. An unset
      // user theme falls back to the theme requested by the system.
      AppTheme appTheme = AppTheme.Light;
      if (Application.Current != null)
        appTheme = Application.Current.RequestedTheme;
      // Casts directly, so a non-null value that is not a bool throws InvalidCastException.
      if (value != null && (bool)value)
        try
        {
          return (appTheme == AppTheme.Light) ? "#C8C8C8" : "#919191";
        }
        catch
        {
          return "#3E8EED";
        }

      // Unselected items get a plain white or black background that follows the theme.
      return appTheme == AppTheme.Light ? "#FFFFFF" : "#000000";
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
