using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A stored product page type number as the page type's display name.
/// </summary>
public class IntToProductPageTypeDisplayNameConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is int type ? new EnumToDisplayNameConverter().Convert((EProductPageType)type, targetType, parameter, culture) : string.Empty;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
