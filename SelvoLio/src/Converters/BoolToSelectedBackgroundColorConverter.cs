using System;
using System.Globalization;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using MudBlazor;

namespace SelvoLio.Converters;

public class BoolToSelectedBackgroundColorConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Defaults to Light when no application exists yet. Otherwise the user-chosen theme is used, or the system theme when none is chosen.
    AppTheme appTheme = AppTheme.Light;
    if (Microsoft.Maui.Controls.Application.Current != null)
      appTheme = Microsoft.Maui.Controls.Application.Current.RequestedTheme;

    // A non-bool, non-null value throws on this cast.
    if (value != null && (bool)value)
      try
      {
        return (appTheme == AppTheme.Light) ? "#C8C8C8" : "#404040";
      }
      catch
      {
        return "#C8C8C8";
      }

    // Named colours are returned here, while the selected branch returns hex codes.
    return appTheme == AppTheme.Light ? "White" : "Black";
  }


  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
