using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A number as the same corner radius on every corner.
/// </summary>
public class IntToCornerRadiusConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is int radius ? new CornerRadius(radius) : new CornerRadius(0);
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
