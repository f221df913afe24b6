/*
 * Maps a boolean to the integer 2 when it is true, and to 0 for false, null or any non-bool value.
 * The reverse direction throws.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using MudBlazor;

namespace SelvoLio.Converters;

public class BoolToThicknessConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    bool b = (value is bool @bool && @bool);

    return b ? 2 : 0;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
