using CommunityToolkit.Maui.Extensions;
using Brimera.ApplicationObjects;
namespace SelvoLio.Converters;

using System;
using System.Globalization;
using System.IO;
using Microsoft.Maui.Controls;
using MudBlazor;

public class BlobCodeToImageSourceConverter : IValueConverter
{
  /// <summary>
  /// Shared instance for derived converters. It is not used in this class.
  /// </summary>
  protected static ImageSourceConverter ImageSourceConverter { get; } = new ImageSourceConverter();

  /// <summary>
  /// Image affichée quand <paramref name="value"/> est null, vide, ou que l’image n’existe pas.
  /// Propager la même valeur au Brique (liste / recherche) pour rester cohérent avec l’écran produit.
  /// </summary>
  public string? FallbackValue { get; set; }

  /// <summary>
  /// Blank or whitespace fallback values count as no fallback and give null.
  /// </summary>
  private object? GetFallbackImageSource()
  {
    if (string.IsNullOrWhiteSpace(FallbackValue))
      return null;

    return FallbackValue;
  }

  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Anything that is not a non-blank string shows the fallback.
    if (value is not string path || string.IsNullOrWhiteSpace(path))
      return GetFallbackImageSource();

    try
    {
      // Chemin absolu : permet d’afficher les images résolues côté code (service / index)
      if (Path.IsPathRooted(path) && File.Exists(path))
      {
        // The bytes are read eagerly and the stream factory wraps a copy in memory. The file is
        // not held open, and each reload of the source uses the same bytes.
        var rootedBytes = File.ReadAllBytes(path);
        return ImageSource.FromStream(() => new MemoryStream(rootedBytes));
      }

      // Chemin relatif : on travaille avec un chemin compatible avec le système de fichiers de la plateforme
      var normalizedRelativePath = path
        .Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString())
        .Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());

      var basePath = BusinessContext.Current.GetDataDirPath();
      var fullPath = System.IO.Path.Combine(basePath, normalizedRelativePath);

      // When the file is not under the data directory, the raw path is passed to FromFile, even
      // though it was already tested for blank.
      if (!File.Exists(fullPath))
      {
        // Fallback sur nom de fichier brut si jamais
        return string.IsNullOrEmpty(path) ? GetFallbackImageSource() : ImageSource.FromFile(path);
      }

      var bytes = File.ReadAllBytes(fullPath);
      return ImageSource.FromStream(() => new MemoryStream(bytes));
    }
    catch
    {
      // Any I/O or path error gives the fallback image instead of an exception in the binding.
      return GetFallbackImageSource();
    }
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }

}
