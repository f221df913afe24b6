/*
 * Shifts a zero-based index up by one for display and back down on the return path.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A zero-based index shown from 1 (index 0 reads 1).
/// </summary>
public class Index1Converter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is int index ? index + 1 : value;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Undoes Convert, so a shown 3 is stored as index 2. Non-int values pass through unchanged.
    return value is int index ? index - 1 : value;
  }
}
