/*
 * Scales and reads comma-separated numeric measure strings such as "10,20", parsing each part with
 * the invariant culture.
 */
using System.Globalization;

namespace Brimera.Objects.UIConfig;

public static class UIScaleHelper
{
    internal static string? ScaleStringMeasure(string? value, double factor)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        return string.Join(
            ",",
            value.Split(',')
                .Select(p => double.TryParse(p.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var number)
                    ? ((int)Math.Round(number * factor)).ToString()
                    : p));
    }

    public static double? ParseFirstMeasure(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Only the first part is read, so "12,4" yields 12.
        var firstValue = value.Split(',')[0].Trim();
        return double.TryParse(firstValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var number)
            ? number
            : null;
    }
}
