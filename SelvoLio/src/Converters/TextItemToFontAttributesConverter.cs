/*
 * Combines a text item's weight and style into one FontAttributes flags value, so bold and italic
 * can both apply.
 */
using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A receipt line's weight and style as font attributes (bold, italic).
/// </summary>
public class TextItemToFontAttributesConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // A null or non-TextItem value gets plain text.
    if (value is not TextItem textItem)
      return FontAttributes.None;
    var result = FontAttributes.None;
    // The flags are ORed in one at a time: a bold italic item gives Bold | Italic, and any other
    // weight or style adds nothing.
    if (textItem.FontWeight == EFontWeight.Bold)
      result |= FontAttributes.Bold;
    if (textItem.FontStyle == EFontStyle.Italic)
      result |= FontAttributes.Italic;
    return result;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
