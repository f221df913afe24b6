/*
 * Converts one way only: any flag besides Bold and Italic is ignored, and converting back throws.
 */
using System;
using System.Globalization;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// The configured font attributes (bold, italic) as the label's; none set gives plain text.
/// </summary>
public class FontAttributesConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // A null or non-flag value falls back to plain text instead of failing.
    if (value is not EUIFontAttributes attributes)
      return FontAttributes.None;
    var result = FontAttributes.None;
    // Each flag is tested separately, so Bold and Italic together give Bold | Italic.
    if (attributes.HasFlag(EUIFontAttributes.Bold))
      result |= FontAttributes.Bold;
    if (attributes.HasFlag(EUIFontAttributes.Italic))
      result |= FontAttributes.Italic;
    return result;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
