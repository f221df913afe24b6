using System;
using System.Globalization;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// An enum value as the name its Display attribute gives, else its own name.
/// </summary>
public class EnumToDisplayNameConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value is not Enum enumValue)
      return value?.ToString() ?? string.Empty;
    var member = enumValue.GetType().GetField(enumValue.ToString());
    return member?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? enumValue.ToString();
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
