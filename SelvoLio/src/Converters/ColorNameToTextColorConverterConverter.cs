/*
 * Picks a text color for a named or hex background: six fixed dark values give "White" and any
 * other string gives "Black". Non-string input is returned unchanged, and ConvertBack returns its
 * input as is.
 */
using System;
using System.Globalization;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

public class ColorNameToTextColorConverterConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Matching is exact and case-sensitive, so "black" or "#2D2C29" give "Black".
    if (value is string s)
    {
      return
      (s == "Black" ||
       s == "#2d2c29" ||
       s == "#231528" ||
       s == "#16186c" ||
       s == "DarkBlue" ||
       s == "Indigo")
        ? "White" : "Black";
    }

    return value;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    return value;
  }
}
