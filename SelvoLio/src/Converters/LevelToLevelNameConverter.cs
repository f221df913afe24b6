using System;
using System.Globalization;
using SelvoLio.Views.Products.Admin.ProductForm;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A product's sending level as the name the level choice shows: none, direct (0), or following n.
/// </summary>
public class LevelToLevelNameConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value switch
    {
      0 => ProductFormRes.LevelDirect,
      int level => string.Format(ProductFormRes.LevelFollow, level),
      _ => ProductFormRes.LevelNone
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
