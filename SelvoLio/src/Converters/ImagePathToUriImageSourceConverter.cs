using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// An image address as an image loaded from that address; empty or unreadable text gives no image.
/// </summary>
public class ImagePathToUriImageSourceConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return value is string path && Uri.TryCreate(path, UriKind.Absolute, out var uri) ? new UriImageSource { Uri = uri } : null;
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
