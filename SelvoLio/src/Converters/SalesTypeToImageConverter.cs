/*
 * Turns a sales-type code into a bundled image. The static ConvertSalesTypeToImage gives a .png
 * file name, and Convert wraps that name in an ImageSource. Null, empty or unknown codes give null
 * from both.
 */
using Microsoft.Maui.Graphics;

using System;
using System.Globalization;

namespace SelvoLio.Converters;

public class SalesTypeToImageConverter : IValueConverter
{
    /// <summary>
    /// Public and static so it can be called without a binding; comparisons are exact and
    /// case-sensitive.
    /// </summary>
    public static string ConvertSalesTypeToImage(string salesTypeCode)
    {
        if (string.IsNullOrEmpty(salesTypeCode))
        {
            return null;
        }
        // Stays null for any code the chain does not list, for example "sp" or "TAKEAWAY".
        string salesTypeImage = null;
        if (salesTypeCode == "EMP"){
            salesTypeImage = "emp.png";
        }
        else if (salesTypeCode == "LIV"){
            salesTypeImage = "liv.png";
        }
        else if(salesTypeCode == "UBER EATS")
        {
            salesTypeImage = "ube.png";
        }
        else if(salesTypeCode == "DELIVEROO")
        {
            salesTypeImage = "dlv.png";
        }
        else if (salesTypeCode == "SP"){
            salesTypeImage = "sp.png";
        }
        else if (salesTypeCode == "LIM"){
            salesTypeImage = "lim.png";
        }
        else if (salesTypeCode == "BAR"){
            salesTypeImage = "bar.png";
        }
        else if (salesTypeCode == "DIR"){
            salesTypeImage = "dir.png";
        }
        else if (salesTypeCode == "TER"){
            salesTypeImage = "ter.png";
        }
        else if (salesTypeCode == "WEB"){
            salesTypeImage = "web.png";
        }
        return salesTypeImage;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not null)
        {
            // Any object whose ToString yields a listed code works here, not only strings.
            var si = ConvertSalesTypeToImage(value.ToString());
            // Returns null instead of calling ImageSource.FromFile with a null name when the code
            // is unknown.
            if (string.IsNullOrWhiteSpace(si)) 
                return null;
            return ImageSource.FromFile(si);
        }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
