using System.Globalization;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

/// <summary>
/// Base of the tab's one-way converters: a subclass gives ConvertTo; converting back is not supported.
/// </summary>
public abstract class AbstractValueConverter : IValueConverter
{
    protected abstract object? ConvertTo(object? value, Type? targetType, object? parameter, CultureInfo? culture);

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => ConvertTo(value, targetType, parameter, culture);

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
