using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A configured horizontal alignment as a text alignment; no value is centred.
/// </summary>
public class EHorizontalAlignmentToTextAlignmentConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value switch
    {
      EHorizontalAlignment.Left => TextAlignment.Start,
      EHorizontalAlignment.Right => TextAlignment.End,
      _ => TextAlignment.Center
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
