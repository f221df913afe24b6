using System;
using System.Globalization;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A stack orientation as the flex direction that lays items out the same way.
/// </summary>
public class StackOrientationToFlexDirectionConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is StackOrientation orientation && orientation == StackOrientation.Vertical ? FlexDirection.Column : FlexDirection.Row;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
