using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A receipt line alignment as the label's text alignment (Stretch reads as Start).
/// </summary>
public class ETextAlignmentToTextAlignmentConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value switch
    {
      ETextAlignment.Center => TextAlignment.Center,
      ETextAlignment.Right => TextAlignment.End,
      _ => TextAlignment.Start
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
