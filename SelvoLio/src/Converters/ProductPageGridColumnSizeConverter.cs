/*
 * Sizes product grid columns. The bound column index gets one star width while it is below the
 * configured column count, and zero width otherwise, which collapses the extra columns.
 */
using System;

using Brimera.Objects;

namespace SelvoLio.Converters;

public class ProductPageGridColumnSizeConverter : IValueConverter
{
    /// <summary>
    /// Shared by every instance; Init changes it for all later conversions.
    /// </summary>
    static int S_ProductPageColumns = 5; 

    public static void Init(int productPageColumns)
    {
        S_ProductPageColumns = productPageColumns;
    }
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // With 5 columns, index 4 gets 1* and index 5 gets 0*. A null value converts to 0, and a
        // non-numeric string throws.
        if (System.Convert.ToInt32(value) < S_ProductPageColumns)
            return new Microsoft.Maui.GridLength(1, GridUnitType.Star);
        else
            return new Microsoft.Maui.GridLength(0, GridUnitType.Star);
    }
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();

    }


}
