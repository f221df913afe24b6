using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// The background of BoolToSelectedBackgroundColorConverter for the opposite value: false shows as selected.
/// </summary>
public class InverseBoolToSelectedBackgroundColorConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return new BoolToSelectedBackgroundColorConverter().Convert(!(value is bool b && b), targetType, parameter, culture);
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
