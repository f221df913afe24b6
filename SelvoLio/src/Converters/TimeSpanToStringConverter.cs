using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A duration as hours and minutes ("hh:mm"), with the days counted in the hours.
/// </summary>
public class TimeSpanToStringConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value is not TimeSpan duration)
      return string.Empty;
    return $"{(int)duration.TotalHours:00}:{duration.Minutes:00}";
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
