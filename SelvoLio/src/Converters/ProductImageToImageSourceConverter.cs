/*
 * Resolves a product image name to a MAUI ImageSource. Names under ProductMin or ProductNormal are
 * read from the business data directory and must exist with non-zero length. Other names are
 * rewritten into a bundled .png resource name.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

using Microsoft.Maui.Graphics;
using System.Globalization;
using System.IO;

namespace SelvoLio.Converters;

public class ProductImageToImageSourceConverter : IValueConverter
{
    /// <summary>
    /// Returns null for blank names, missing or empty files, and any exception, including one
    /// thrown by the data directory lookup or the file checks.
    /// </summary>
    public static ImageSource ResolveProductImageSource(string imageName)
    {
        if (string.IsNullOrWhiteSpace(imageName))
            return null;

        try
        {
            if (imageName.StartsWith("ProductMin") || imageName.StartsWith("ProductNormal"))
            {
                // Both slash styles are normalised to the platform separator before the path is
                // combined with the data directory.
                var relativePath = imageName.Replace("\\", Path.DirectorySeparatorChar.ToString())
                                          .Replace("/", Path.DirectorySeparatorChar.ToString());
                var fullPath = Path.Combine(BusinessContext.Current.GetDataDirPath(), relativePath);
                var fileInfo = new FileInfo(fullPath);
                if (!fileInfo.Exists || fileInfo.Length == 0)
                    return null;
                return ImageSource.FromFile(fullPath);
            }

            // Worked example: "V4/beef-burger" becomes "beef_burger.png". The prefix removal only
            // matches "V4/" or "v4/", and every hyphen becomes an underscore.
            return ImageSource.FromFile(imageName.Replace("V4/", "").Replace("v4/", "").Replace("-", "_") + ".png");
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Only Renrilia Plus4 images (ProductMin/ProductNormal) — for POS product grid tiles.
    /// Legacy magasin local images are NOT returned → clean placeholder gray tile instead.
    /// </summary>
    public static ImageSource ResolveTileImageSource(string imageName)
    {
        if (string.IsNullOrWhiteSpace(imageName))
            return null;

        if (!imageName.StartsWith("ProductMin") && !imageName.StartsWith("ProductNormal"))
            return null;

        // The prefix checks above are already satisfied here, so only the file existence and
        // length checks can still return null.
        return ResolveProductImageSource(imageName);
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var imageName = value as string;
        return ResolveProductImageSource(imageName);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
