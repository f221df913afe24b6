using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// The stock level as a colour: green when normal, orange when low, red when out of stock, transparent when not followed.
/// </summary>
public class StockLevelToColorConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value switch
    {
      EStockLevel.Normal => Colors.Green,
      EStockLevel.Low => Colors.Orange,
      EStockLevel.OutOfStock => Colors.Red,
      _ => Colors.Transparent
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
