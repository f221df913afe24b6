/*
 * Maps the start, center and end members of ELayoutOption to the matching MAUI LayoutOptions.
 * Null, unlisted members and values of any other type all give Center, so an unset option centers
 * the view. ConvertBack throws.
 */
using System;
using System.Globalization;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

public class ELayoutOptionToLayoutOptionsConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    if (value == null)
      return LayoutOptions.Center;

    if (value is ELayoutOption opt)
    {
      return opt switch
      {
        ELayoutOption.eLayoutOptionStart => LayoutOptions.Start,
        ELayoutOption.eLayoutOptionCenter => LayoutOptions.Center,
        ELayoutOption.eLayoutOptionEnd => LayoutOptions.End,
        _ => LayoutOptions.Center
      };
    }

    return LayoutOptions.Center;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
