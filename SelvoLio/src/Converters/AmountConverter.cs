using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// Shows an amount with two decimals in the binding's culture. A string (a value being typed) is
/// shown as it is; null shows as empty text.
/// </summary>
public class AmountConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value switch
    {
      null => string.Empty,
      string text => text,
      IFormattable amount => amount.ToString("N2", culture),
      _ => value.ToString()
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
