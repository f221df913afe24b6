/*
 * Chooses an icon file name for a sales-type code, using a black variant in light mode and a white
 * one otherwise. Its keys are the codes that SalesTypeIdToSalesTypeNameConverter returns, and any
 * other value gets a default icon.
 */
using System.Globalization;
using Application = Microsoft.Maui.Controls.Application;
using AppTheme = Microsoft.Maui.ApplicationModel.AppTheme;

namespace SelvoLio.Converters;

public class SaleTypeNameToImageConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var saleTypeCode = value?.ToString() ?? string.Empty;
        // A null Application or an Unspecified theme counts as light mode; only an explicit Dark
        // theme selects the white icons.
        var isLightMode = Application.Current?.RequestedTheme != AppTheme.Dark;

        // Matching is exact and case-sensitive, so "sp" or a null value falls through to the
        // default icon.
        return saleTypeCode switch
        {
            "SP" => isLightMode ? "sur_place_noir.png" : "sur_place_blanc.png",
            "EMP" => isLightMode ? "emporter_noir.png" : "emporter_blanc.png",
            "LIV" => isLightMode ? "livraison_noir.png" : "livraison_blanc.png",
            "DIR" => isLightMode ? "direct_noir.png" : "direct_blanc.png",
            "BAR" => isLightMode ? "bar_noir.png" : "bar_blanc.png",
            "LIM" => isLightMode ? "lim_noir.png" : "lim_blanc.png",
            "TER" => isLightMode ? "terrasse_noir.png" : "terrasse_blanc.png",
            "UBER EATS" => isLightMode ? "uber_noir.png" : "uber_blanc.png",
            "DELIVEROO" => isLightMode ? "deliveroo_noir.png" : "deliveroo_blanc.png",
            "WEB" => isLightMode ? "web_noir.png" : "web_blanc.png",
            _ => isLightMode ? "default_light.png" : "default_dark.png"
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
