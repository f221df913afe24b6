/*
 * Turns a bound value into the FontAttributes of a label, for use in XAML bindings.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// True gives bold text, false plain text.
/// </summary>
public class BoolToTextBoldConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // Only a boxed true gives Bold; null, false or a value of another type all give None.
    return value is bool b && b ? FontAttributes.Bold : FontAttributes.None;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
