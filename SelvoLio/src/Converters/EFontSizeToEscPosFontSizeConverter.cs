/*
 * Maps an EFontSize value to a display font size taken from four settable static properties. Those
 * properties are shared, so changing one affects every instance and every later conversion.
 */
using System;
using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

public class EFontSizeToEscPosFontSizeConverter : IValueConverter
{
  public static double TitleFontSize { get; set; } = 24;

  public static double NormalPlusFontSize { get; set; } = 18;
  public static double NormalFontSize { get; set; } = 13;
  public static double SmallFontSize { get; set; } = 10;


  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Null returns the fixed value 14, which none of the properties holds by default. Input that
    // is not an EFontSize returns NormalFontSize, which is 13 unless it has been changed.
    if (value == null)
      return 14d;

    if (value is EFontSize eFont)
    {
      // Members not listed below fall back to NormalFontSize.
      return eFont switch
      {
        EFontSize.ePolice5 => TitleFontSize,

        EFontSize.ePolice4 or
        EFontSize.ePolice2 or
        EFontSize.ePolice3 => NormalPlusFontSize,

        EFontSize.ePolice7 or
        EFontSize.ePolice6 => SmallFontSize,

        _ => NormalFontSize
      };
    }

    return NormalFontSize;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
