using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// True reads "Oui", false (or no value) "Non".
/// </summary>
public class BoolToYesNoConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is bool b && b ? "Oui" : "Non";
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value as string == "Oui";
  }
}
