using System;
using System.Globalization;
using System.Linq;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// The items of a list joined with ", " (the parameter, when given, is the separator).
/// </summary>
public class ListToStringConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value is not System.Collections.IEnumerable items || value is string)
      return value?.ToString() ?? string.Empty;
    return string.Join(parameter as string ?? ", ", items.Cast<object>());
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
