/*
 * Maps the Left, Center and Right values of EHorizontalAlignment to the Start, Center and End
 * layout options. Any other member, null or a value of another type gives Center. ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;
using IValueConverter = Microsoft.Maui.Controls.IValueConverter;

namespace SelvoLio.Converters;

/// <summary>
/// IValueConverter resolves through the using alias to the MAUI interface.
/// </summary>
public class EHorizontalAlignmentToLayoutOptionsConverter : IValueConverter
{
  public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value is EHorizontalAlignment alignment)
    {
      return alignment switch
      {
        EHorizontalAlignment.Left => LayoutOptions.Start,
        EHorizontalAlignment.Center => LayoutOptions.Center,
        EHorizontalAlignment.Right => LayoutOptions.End,
        _ => LayoutOptions.Center
      };
    }

    return LayoutOptions.Center;
  }

  public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
