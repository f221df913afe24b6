using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// A user's photo from its image name or address; a user with none shows the anonymous user's image, as the task list does.
/// </summary>
public class UserPhotoConverter : IValueConverter
{
  private readonly StringToImageSourceConverter _Image = new();

  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    return _Image.Convert(string.IsNullOrWhiteSpace(value as string) ? "useranonym" : value, targetType, parameter, culture);
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
