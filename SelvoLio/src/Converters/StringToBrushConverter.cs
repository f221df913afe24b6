/*
 * Turns a colour string such as "#FF0000" into a SolidColorBrush, falling back to black.
 */
using System.Globalization;

namespace SelvoLio.Converters
{
    public class StringToBrushConverter : IValueConverter
	{
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
			if( value is string colorString
				&& !String.IsNullOrWhiteSpace( colorString )
				&& Color.TryParse(colorString, out var color) )
            {
                return new SolidColorBrush(color);
            }

            // Null, blank, non-string or unparseable values all give a black brush, never null.
            return new SolidColorBrush(Colors.Black);
        }

		public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture) => throw new NotImplementedException();
	}
}
