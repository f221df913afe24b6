using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A month number (1 to 12) as the month's name in the current culture; other values read empty.
/// </summary>
public class IntToMonthConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is int month && month >= 1 && month <= 12 ? culture.DateTimeFormat.GetMonthName(month) : string.Empty;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
