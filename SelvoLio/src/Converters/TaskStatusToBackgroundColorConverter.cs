/*
 * Maps EUserTaskStatus to a hex colour string for a background; Created and Progress share one
 * green, Paused and Cancelled one grey.
 */
using System.Globalization;
using Brimera.Objects;

namespace SelvoLio.Converters;

public class TaskStatusToBackgroundColorConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
	{
		if (value is EUserTaskStatus status)
		{
			return status switch
			{
				EUserTaskStatus.Created => "#A5D6A7",
				EUserTaskStatus.Started => "#FFFACD",
				EUserTaskStatus.Progress => "#A5D6A7",
				EUserTaskStatus.Paused => "#919191",
				EUserTaskStatus.Closed => "#EF9A9A",
				EUserTaskStatus.Cancelled => "#919191",
				_ => "Transparent",
			};
		}
		// A value that is not an EUserTaskStatus passes through unchanged.
		return value;
	}

	public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture) => value;
}
