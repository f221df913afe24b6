/*
 * Maps an ESendStatus binding value to a colour name string for display, from Transparent for
 * NotSet through to Green for Full; ConvertBack is not supported.
 */
using Brimera.Objects;
using System.Globalization;

namespace SelvoLio.Converters
{
	public class SendStatusToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			if (value != null)
			{
				// Direct unboxing cast with no type check, so a non-null value of an unrelated
				// type throws instead of reaching the Transparent fallback.
				ESendStatus sendState = (ESendStatus)value;

				if (sendState == ESendStatus.NotSet)
				{
					return "Transparent";
				}
				else if (sendState == ESendStatus.Idle)
				{
					return "Pink";
				}
				else if (sendState == ESendStatus.Error)
				{
					return "Tomato";
				}
				else if (sendState == ESendStatus.Waiting)
				{
					return "Gold";
				}
				else if (sendState == ESendStatus.Processing)
				{
					return "GreenYellow";
				}
				else if (sendState == ESendStatus.Partial)
				{
					return "LimeGreen";
				}
				else if (sendState == ESendStatus.Full)
				{
					return "Green";
				}

				// Any other enum value not matched above also falls back to Transparent.
				return "Transparent";
			}
			// A null binding value gives Transparent.
			return "Transparent";
		}

		public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
