/*
 * Maps a configured vertical alignment onto MAUI layout options for a binding: Top gives Start and
 * Bottom gives End.
 */
using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A configured vertical alignment as layout options; no value is centred.
/// </summary>
public class EVerticalAlignmentToLayoutOptionsConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Any other value, including null or a value of another type, falls to the discard arm and is
    // centred.
    return value switch
    {
      EVerticalAlignment.Top => LayoutOptions.Start,
      EVerticalAlignment.Bottom => LayoutOptions.End,
      _ => LayoutOptions.Center
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
