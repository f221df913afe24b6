/*
 * Reports whether a bound value exists: any non-null value gives true, including zero or false,
 * and only null gives false.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// True when the value is not null.
/// </summary>
public class IsNotNullConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value != null;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // One-way only; binding back throws.
    throw new NotImplementedException();
  }
}
