using System.Globalization;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Converters;

// Mirrors TaskStatusToBackgroundColorConverter but returns a SolidColorBrush ready
// to bind to Border.Stroke. Maui bindings to `Border.Stroke` do NOT auto-convert a
// string Color to a Brush (unlike `BackgroundColor` which is a proper Color type),
// so the converter is necessary.
public class TaskStatusToStrokeBrushConverter : IValueConverter
{
	private static readonly TaskStatusToBackgroundColorConverter S_ColorConverter = new();

	public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
	{
		// Accepts either shape the colour converter may return; for statuses it returns hex
		// strings or "Transparent".
		var color = S_ColorConverter.Convert(value, typeof(Color), parameter, culture) switch
		{
			Color c => c,
			string s => Color.FromArgb(s),
			_ => null,
		};
		// A null result leaves Border.Stroke unset instead of throwing.
		return color is null ? null : new SolidColorBrush(color);
	}

	public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture) => value;
}
