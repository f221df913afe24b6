/*
 * Turns a numeric width into a grid length. An int, double or float above zero gives an absolute
 * GridLength of that size, e.g. 120 gives 120. Zero, negatives, null and other numeric types such
 * as long or decimal give Auto.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

public class DoubleToGridLengthConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    double? d = value switch
    {
      int i => i,
      double dbl => dbl,
      float f => f,
      _ => null
    };

    if (d.HasValue && d.Value > 0)
      return new GridLength(d.Value);

    return GridLength.Auto;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
