/*
 * Turns a string path into a media source for binding: an existing rooted file is used directly, a
 * relative path is looked up under the business data directory, and an absolute URI is the last
 * resort. Anything else, including null or blank input and any exception, yields null. ConvertBack
 * throws, so bindings must be one-way.
 */
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using Brimera.ApplicationObjects;
namespace SelvoLio.Converters;

using System;
using System.Globalization;
using System.IO;
using Microsoft.Maui.Controls;

public class BlobCodeToMediaSourceConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    if (value is not string path || string.IsNullOrWhiteSpace(path))
      return null;

    try
    {
      // Chemin absolu : lecture directe depuis le disque
      if (Path.IsPathRooted(path) && File.Exists(path))
        return MediaSource.FromFile(path);

      // Chemin relatif : normaliser les separateurs pour le systeme de fichiers de la plateforme.
      var normalizedRelativePath = path
        .Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString())
        .Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());

      // 1) Contexte applicatif / Businessbrick : data\<chemin-relatif>
      var basePath = BusinessContext.Current.GetDataDirPath();
      var fullPathFromBusiness = System.IO.Path.Combine(basePath, normalizedRelativePath);
      // Both separator styles become the platform separator first, so "videos\intro.mp4" and
      // "videos/intro.mp4" both resolve to the same file under the data directory.
      if (File.Exists(fullPathFromBusiness))
        return MediaSource.FromFile(fullPathFromBusiness);

      // 2) Fallback : URI absolue
      if (Uri.TryCreate(path, UriKind.Absolute, out var uri))
        return MediaSource.FromUri(uri);

      // Reached by a relative path that is not on disk and cannot be parsed as an absolute URI.
      return null;
    }
    catch
    {
      return null;
    }
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    throw new NotImplementedException();
  }

}
