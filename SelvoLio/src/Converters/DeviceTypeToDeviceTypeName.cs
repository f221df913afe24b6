using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A device type code as the device type's name (e.g. "Kiosk" reads "CarréBorne"); an unknown
/// code reads as DeviceType.GetByCode's fallback.
/// </summary>
public class DeviceTypeToDeviceTypeName : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is string code ? Brimera.Objects.DeviceType.GetByCode(code)?.Name : string.Empty;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
