using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.CarreWebComponents.KioskManager.Services;

/// <summary>
/// Utility helpers for color options used in the kiosk editing UI.
/// </summary>
public static class ColorOptionHelper
{
    /// <summary>
    /// Normalizes a hexadecimal color to uppercase with a leading "#".
    /// Converts 3-digit hex (#RGB) to 6-digit (#RRGGBB).
    /// </summary>
    /// <param name="hex">The input hex color (e.g., "#f00").</param>
    /// <returns>Normalized hex string (e.g., "#FF0000").</returns>
    public static string NormalizeHex(string hex)
    {
        // Empty or whitespace input gives an empty string, which AreColorsEqual and Deduplicate
        // treat as no color.
        if (string.IsNullOrWhiteSpace(hex))
            return string.Empty;

        var h = hex.Trim();

        // Handle "Transparent"
        if (h.Equals("Transparent", StringComparison.OrdinalIgnoreCase))
            return "Transparent";

        // Ensure leading "#"
        if (!h.StartsWith("#"))
            h = "#" + h;

        // Expand 3-digit hex (#RGB -> #RRGGBB)
        if (h.Length == 4)
            h = $"#{h[1]}{h[1]}{h[2]}{h[2]}{h[3]}{h[3]}";

        // Only the three-digit form is expanded; other lengths pass through just uppercased,
        // without any check that they are valid hex.
        return h.ToUpperInvariant();
    }

    /// <summary>
    /// Compares two hex colors normalized (case-insensitive, # mandatory).
    /// </summary>
    public static bool AreColorsEqual(string? c1, string? c2)
    {
        // NormalizeHex takes a non-nullable string, but null passes its IsNullOrWhiteSpace check
        // and yields an empty string.
        string h1 = NormalizeHex(c1);
        string h2 = NormalizeHex(c2);

        // Null/empty treated as equal
        if (string.IsNullOrEmpty(h1) && string.IsNullOrEmpty(h2))
            return true;

        return string.Equals(h1, h2, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Calculates if a color is "light" (luminance > threshold).
    /// Uses the perceived brightness formula.
    /// </summary>
    public static bool IsLightColor(string? hex)
    {
        if (string.IsNullOrWhiteSpace(hex))
            return true;

        var h = hex.Trim();

        // Handle "Transparent" → light
        if (h.Equals("Transparent", StringComparison.OrdinalIgnoreCase))
            return true;

        // Strip "#" for processing
        string raw = h.TrimStart('#');
        // Anything shorter than six hex digits, including three-digit colors, counts as light;
        // only the first six digits are read, so any alpha is ignored.
        if (raw.Length < 6)
            return true;

        try
        {
            int r = Convert.ToInt32(raw.Substring(0, 2), 16);
            int g = Convert.ToInt32(raw.Substring(2, 2), 16);
            int b = Convert.ToInt32(raw.Substring(4, 2), 16);

            // ITU-R BT.601 luminance weights
            double luminance = (0.299 * r) + (0.587 * g) + (0.114 * b);
            // Threshold 160 on a 0–255 scale: pure white scores 255 and is light, pure red scores
            // about 76 and is dark.
            return luminance > 160;
        }
        catch
        {
            // Non-hex characters make Convert throw, and these also fall back to light.
            return true;
        }
    }

    /// <summary>
    /// Parses a string value (e.g. "20" or "20, 10") to double.
    /// </summary>
    public static double ParseCornerRadius(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return 0;

        // Only the first value counts, so "20, 10" gives 20; text that does not parse gives 0.
        var parts = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (double.TryParse(parts.FirstOrDefault(), NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
            return result;

        return 0;
    }

    /// <summary>
    /// Removes duplicates from a list of ColorOption while preserving order.
    /// Comparison is done on normalized hex values (case-insensitive, with #).
    /// </summary>
    /// <param name="colors">The collection to deduplicate.</param>
    /// <returns>Collection without duplicates.</returns>
    public static IEnumerable<ColorOption> Deduplicate(IEnumerable<ColorOption> colors)
    {
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var c in colors)
        {
            var hex = NormalizeHex(c.Hex);
            // Entries whose hex is empty are dropped as well as duplicates; the first option with
            // a given color wins.
            if (!string.IsNullOrEmpty(hex) && seen.Add(hex))
                yield return c;
        }
    }
}
