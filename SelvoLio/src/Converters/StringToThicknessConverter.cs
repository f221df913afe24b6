/*
 * Parses thickness text with MAUI's own ThicknessTypeConverter and falls back to zero on every
 * side when the text cannot be used.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Converters;

namespace SelvoLio.Converters;

/// <summary>
/// A thickness written as text ("10", "10,5" or "10,5,10,5"); empty or unreadable text gives 0.
/// </summary>
public class StringToThicknessConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Blank text and non-string values, null included, skip parsing and get the zero thickness
    // below.
    if (value is string text && !string.IsNullOrWhiteSpace(text))
    {
      try
      {
        // Parsing uses the invariant culture, so a decimal point reads the same on every device.
        return (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString(text)!;
      }
      catch (FormatException)
      {
      }
    }
    // Reached after a blank value or a FormatException from parsing.
    return new Thickness(0);
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
