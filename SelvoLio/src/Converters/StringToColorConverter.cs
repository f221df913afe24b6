using System;
using System.Globalization;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A colour written as text (a name or "#RRGGBB"); empty or unreadable text gives DefaultValue (transparent unless set).
/// </summary>
public class StringToColorConverter : IValueConverter
{
  public string? DefaultValue { get; set; }

  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value is string text && Color.TryParse(text, out var color))
      return color;
    return Color.TryParse(DefaultValue, out var defaultColor) ? defaultColor : Colors.Transparent;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
