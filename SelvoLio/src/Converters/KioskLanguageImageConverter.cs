/*
 * Picks the flag image for the kiosk's current language by loading one bundled image file per
 * language.
 */
using System;
using System.Globalization;
using Brimera.ApplicationObjects;
using Microsoft.Maui.Controls;

namespace SelvoLio.Converters;

/// <summary>
/// The kiosk's current language as its flag image.
/// </summary>
public class KioskLanguageImageConverter : IValueConverter
{
  public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    // English, Spanish and Deutsch each have their own file. Every other value, null included,
    // gets the image in the discard arm, so there is always an image source to show.
    return value switch
    {
      EAppLanguage.English => ImageSource.FromFile("drapeau_angleterre.png"),
      EAppLanguage.Spanish => ImageSource.FromFile("drapeau_espagne.png"),
      EAppLanguage.Deutsch => ImageSource.FromFile("drapeau_allemand.png"),
      _ => ImageSource.FromFile("drapeau_france.png")
    };
  }

  public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }
}
