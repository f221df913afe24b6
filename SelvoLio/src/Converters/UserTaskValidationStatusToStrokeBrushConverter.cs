using System.Globalization;
using Brimera.Objects;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Converters;

// Wraps the shared UserTaskValidationStatus -> Color converter so it can be
// bound to Border.Stroke (which, unlike BackgroundColor, does not accept a
// string).
public class UserTaskValidationStatusToStrokeBrushConverter : IValueConverter
{
	private static readonly UserTaskValidationStatusToColorConverter S_ColorConverter = new();

	public object Convert( object value, Type targetType, object? parameter, CultureInfo culture )
	{
		// Handles both return shapes of the colour converter: Color for unknown statuses, hex
		// string for known ones.
		var color = S_ColorConverter.Convert( value, typeof( Color ), parameter, culture ) switch
		{
			Color c => c,
			string s => Color.FromArgb( s ),
			_ => null,
		};
		// Null keeps the stroke unset when no colour results.
		return color is null ? null : new SolidColorBrush( color );
	}

	public object ConvertBack( object value, Type targetType, object? parameter, CultureInfo culture ) => value;
}
