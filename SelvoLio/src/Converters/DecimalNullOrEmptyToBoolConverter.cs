/*
 * Turns a numeric binding value into a bool for XAML.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// True when the amount is set and not zero.
/// </summary>
public class DecimalNullOrEmptyToBoolConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Only the decimal and double types count: an int 5, a string "5" or null all give false,
    // while -2.5m gives true.
    return value switch
    {
      decimal amount => amount != 0m,
      double amount => amount != 0d,
      _ => false
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
