/*
 * Parses corner-radius text with MAUI's own CornerRadiusTypeConverter and falls back to a zero
 * radius when the text cannot be used.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Converters;

namespace SelvoLio.Converters;

/// <summary>
/// A corner radius written as text ("8" or "8,8,0,0"); empty or unreadable text gives 0.
/// </summary>
public class StringToCornerRadiusConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Blank text and non-string values, null included, skip parsing and get the zero radius below.
    if (value is string text && !string.IsNullOrWhiteSpace(text))
    {
      try
      {
        // Parsing uses the invariant culture, so "8.5" reads as eight and a half whatever the
        // device culture.
        return (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString(text)!;
      }
      catch (FormatException)
      {
      }
    }
    // Reached after a blank value or a FormatException from parsing.
    return new CornerRadius(0);
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
