/*
 * Maps a boolean to a hex background color string. True gives the red tone, while false, null or
 * any non-bool value gives the green tone. ConvertBack throws.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using MudBlazor;

namespace SelvoLio.Converters;

public class BoolToGreenRedBackgroundColorConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    bool b = (value is bool @bool && @bool);
    return (b == false) ? "#A5D6A7" : "#EF9A9A";
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
