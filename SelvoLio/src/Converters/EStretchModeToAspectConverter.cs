using System;
using System.Globalization;
using Brimera.Objects.UIConfig;
using Microsoft.Maui; // Aspect
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// Convertit EStretchMode (UIConfig) vers Aspect (Maui)
/// Support les bindings XAML via StaticResource
/// </summary>
public class EStretchModeToAspectConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Null, unknown modes and non-enum values all give AspectFit.
    if (value == null)
      return Aspect.AspectFit;

    if (value is EStretchMode stretch)
    {
      // eNoStretchStartOnTop maps to AspectFill, which fills the area and crops rather than
      // anchoring to the top.
      return stretch switch
      {
        EStretchMode.eNoStretchFit => Aspect.AspectFit,
        EStretchMode.eNoStretchStartOnTop => Aspect.AspectFill,
        EStretchMode.eStretchWithLimitSize => Aspect.Fill,
        _ => Aspect.AspectFit
      };
    }

    return Aspect.AspectFit;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Not implemented - this converter is one-way (EStretchMode -> Aspect)
    throw new NotImplementedException();
  }
}
