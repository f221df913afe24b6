/*
 * Maps EUserTaskValidationStatus to a hex colour string, with Colors.Transparent for unlisted
 * statuses and non-status values; ConvertBack is not supported.
 */
using Brimera.Objects;
using System.Globalization;

namespace SelvoLio.Converters
{
    public class UserTaskValidationStatusToColorConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object? parameter, CultureInfo culture )
		{
			if( value is EUserTaskValidationStatus status )
			{
				// The result type is mixed: listed cases give strings while the fallback is a
				// Color object, so consumers must handle both.
				return status switch
				{
					EUserTaskValidationStatus.ValidationRequestNotReceived => "#E49A1B",
					EUserTaskValidationStatus.ValidationAccepted => "#A5D6A7",
					EUserTaskValidationStatus.ValidationRefused => "#EF9A9A",
					_ => Colors.Transparent
				};
			}
			return Colors.Transparent;
		}

		public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture) => throw new NotImplementedException();
	}
}
