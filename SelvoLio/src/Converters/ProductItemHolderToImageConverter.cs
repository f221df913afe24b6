/*
 * Picks a product holder's image name, preferring ImagePath over ImageSource, and returns a string
 * for an Image binding. For ProductMin and ProductNormal names it returns the full data-directory
 * path, but only if the file exists; a zero-length file is not rejected. Other names become a
 * bundled .png name, and any failure returns null.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

using Microsoft.Maui.Graphics;

using SelvoLio.Models;
using System.Globalization;
using System.IO;

namespace SelvoLio.Converters;

public class ProductItemHolderToImageConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (value is not ProductItemHolder item)
                return null;

            // ImageSource is used only when ImagePath is null, empty or whitespace.
            var imageName = !string.IsNullOrWhiteSpace(item.ImagePath) ? item.ImagePath : item.ImageSource;

            if (string.IsNullOrWhiteSpace(imageName))
                return null;

            if (imageName.StartsWith("ProductMin") || imageName.StartsWith("ProductNormal"))
            {
                var relativePath = imageName.Replace("\\", Path.DirectorySeparatorChar.ToString())
                                          .Replace("/", Path.DirectorySeparatorChar.ToString());
                var fullPath = Path.Combine(BusinessContext.Current.GetDataDirPath(), relativePath);
                if (!File.Exists(fullPath))
                    return null;
                return fullPath;
            }

            // For example, "v4/salad-bowl" becomes "salad_bowl.png".
            return imageName.Replace("V4/", "").Replace("v4/", "").Replace("-", "_") + ".png";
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
