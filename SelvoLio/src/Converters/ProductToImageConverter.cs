/*
 * Reads a Product's image name, taking ImagePath when it is not blank and ImageSource otherwise.
 * ProductMin and ProductNormal names resolve to a full path under the data directory, or to null
 * if the file does not exist. Other names become a bundled .png name such as "pizza_royale.png"
 * for "V4/pizza-royale". Any exception, or a value that is not a Product, gives null.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

using Microsoft.Maui.Graphics;
using System.Globalization;
using System.IO;

namespace SelvoLio.Converters;

public class ProductToImageConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (value is not Product item)
                return null;

            var imageName = !string.IsNullOrWhiteSpace(item.ImagePath) ? item.ImagePath : item.ImageSource;

            if (string.IsNullOrWhiteSpace(imageName))
                return null;

            if (imageName.StartsWith("ProductMin") || imageName.StartsWith("ProductNormal"))
            {
                var relativePath = imageName.Replace("\\", Path.DirectorySeparatorChar.ToString())
                                          .Replace("/", Path.DirectorySeparatorChar.ToString());
                var fullPath = Path.Combine(BusinessContext.Current.GetDataDirPath(), relativePath);
                // Only existence is checked, so a zero-length file is still returned.
                if (!File.Exists(fullPath))
                    return null;
                return fullPath;
            }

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
