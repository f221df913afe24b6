using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// An image named by text: a web address is loaded from there, anything else is an app image file; empty text gives no image.
/// </summary>
public class StringToImageSourceConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    if (value is not string path || string.IsNullOrWhiteSpace(path))
      return null;
    return Uri.TryCreate(path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
      ? ImageSource.FromUri(uri)
      : ImageSource.FromFile(path);
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
