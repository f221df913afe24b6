using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// True when the count (an int or a collection's count) is above zero.
/// </summary>
public class CountToBoolConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value switch
    {
      int count => count > 0,
      System.Collections.ICollection collection => collection.Count > 0,
      _ => false
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
