/*
 * Maps a price-type id to a color string. Ids 1 and 2 get fixed hex colors, and the ids of
 * PriceTypeMode.PRIX3, PRIX4 and PRIX5 all share DodgerBlue. Null or any other id gives Black.
 */
using Brimera.Objects;

namespace SelvoLio.Converters;

public class PriceTypeToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value != null)
        {
            // The unboxing cast only accepts a boxed int; any other non-null type throws
            // InvalidCastException here.
            var pricetype = (int)value;
            return pricetype switch 
            {
                1 => "#DB1115",
                2 => "#27682D",
                var prix when prix == PriceTypeMode.PRIX3.Id => "DodgerBlue",
                var prix when prix == PriceTypeMode.PRIX4.Id => "DodgerBlue",
                var prix when prix == PriceTypeMode.PRIX5.Id => "DodgerBlue",
                _ => "Black"
            };
   
           
        }
        else return "Black";
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
