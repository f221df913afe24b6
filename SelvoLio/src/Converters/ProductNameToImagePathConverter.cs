/*
 * Builds a path for a product image from a product name, placed in the Images/ProductNormal folder
 * under the business data directory. The name is lowercased and each run of non-word characters
 * becomes one underscore, while null gives null.
 */
using Brimera.ApplicationObjects;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SelvoLio.Converters;

public partial class ProductNameToImagePathConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value != null)
        {
            var exeDir = BusinessContext.Current.GetDataDirPath();
            var imageDir = Path.Combine(exeDir, "Images/ProductNormal");

            var fileName = (string)value;
            
            // On ne garde que les caractères alpha numériques
            fileName = MyRegex().Replace(fileName.ToLower(), "_");
            
            var imagePath = Path.Combine(imageDir, fileName);

            return imagePath;
        }
        
        return null;
    }

    [GeneratedRegex("\\W+")]
    private static partial Regex MyRegex();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
