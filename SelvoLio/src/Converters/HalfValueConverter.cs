using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// Half of a number (a size bound to half of another).
/// </summary>
public class HalfValueConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value == null)
      return 0d;
    return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / 2d;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
