using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.KioskBlazor.Theming;

namespace SelvoLio.Views.PosHost.Theming;

/// <summary>
/// Converts stored palettes to CSS variables for both POS layers: the explicit
/// <c>--p-*</c> names and the MudBlazor <c>--mud-palette-*</c> mapping.
/// </summary>
public static class PadStyle
{
    public static string PaletteVariables(ColorPalette? palette)
    {
        // A null palette produces no variables at all.
        if (palette is null) return string.Empty;

        var builder = new StringBuilder();

        // Variables whose usage depends on the dark mode compute effective values first.
        var dark = PadTheme.IsDark;
        // Dark mode replaces these stored shades with fixed ones, while the accent colours still
        // come from the palette.
        var surface = dark ? "#1E1E1E" : palette.Surface;
        var surfaceVariant = dark ? "#2B2B2B" : palette.SurfaceVariant;
        var background = dark ? "#121212" : palette.Background;
        var onSurface = dark ? "#ECECEC" : palette.OnSurface;
        var onBackground = dark ? "#ECECEC" : palette.OnBackground;
        var outline = dark ? "#3A3A3A" : palette.Outline;

        Append(builder, "--p-primary", palette.Primary);
        Append(builder, "--p-on-primary", palette.OnPrimary);
        Append(builder, "--p-surface", surface);
        Append(builder, "--p-surface-variant", surfaceVariant);
        Append(builder, "--p-on-surface", onSurface);
        Append(builder, "--p-background", background);
        Append(builder, "--p-on-background", onBackground);
        Append(builder, "--p-outline", outline);
        Append(builder, "--p-danger", palette.Danger);

        // Values mixed over the surface adapt to where the theme is applied.
        Append(builder, "--p-secondary", palette.Secondary);
        Append(builder, "--p-on-secondary", palette.OnSecondary);
        Append(builder, "--p-success", palette.Success);
        Append(builder, "--p-warning", palette.Warning);
        var back = surface;
        var ink = onSurface;
        // A primary within 1.6:1 of the surface would vanish, so the accent falls back to the ink
        // colour. An unparsable primary scores 1 and also falls back.
        var accent = Contrast(palette.Primary, back) < 1.6 ? ink : palette.Primary;
        Append(builder, "--p-accent", accent);
        // This must keep the same 1.6 test as the accent above, so on-accent pairs with whichever
        // accent was chosen. On the ink fallback the surface colour becomes the text.
        Append(builder, "--p-on-accent", Contrast(palette.Primary, back) >= 1.6 ? palette.OnPrimary : back);
        Append(builder, "--p-accent-soft", Mix(accent, back, 0.18));
        Append(builder, "--p-muted", Mix(ink, back, 0.55));
        Append(builder, "--p-divider", Mix(ink, back, 0.18));
        Append(builder, "--p-control", Mix(ink, back, 0.07));
        // Selection stands out from the surface in both modes.
        var lightBack = Rgb(back) is { } backRgb && Luminance(backRgb) > 0.5;
        // A light surface (luminance > 0.5) gets 10% black and a dark one 16% white. For #FFFFFF,
        // each channel is round(255 − 25.5) = 230 under banker's rounding, giving #E6E6E6.
        Append(builder, "--p-selection", Mix(lightBack ? "#000000" : "#FFFFFF", back, lightBack ? 0.10 : 0.16));

        Append(builder, "--mud-palette-primary", palette.Primary);
        Append(builder, "--mud-palette-primary-text", palette.OnPrimary);
        Append(builder, "--mud-palette-surface", surface);
        Append(builder, "--mud-palette-background", background);
        Append(builder, "--mud-palette-text-primary", onSurface);
        Append(builder, "--mud-palette-text-secondary", onSurface);
        Append(builder, "--mud-palette-lines-default", outline);
        Append(builder, "--mud-palette-error", palette.Danger);

        return builder.ToString();
    }

    /// <summary>
    /// Returns a sanitised CSS colour value (delegating to the canonical Kiosk
    /// theming helper), or null when it is empty or unsafe.
    /// </summary>
    public static string? Color(string? value)
    {
        var sanitized = KioskBlazorStyle.Color(value);
        // Values must be 1–32 characters of ASCII letters, digits or '#'. Named and hex colours
        // pass, but anything with spaces or parentheses is rejected.
        return sanitized is { Length: > 0 and <= 32 }
            && sanitized.All(c => char.IsAsciiLetterOrDigit(c) || c == '#')
                ? sanitized
                : null;
    }

    private static void Append(StringBuilder builder, string name, string? value)
    {
        var color = Color(value);
        // A rejected value omits the whole declaration rather than writing an empty one.
        if (color is not null) builder.Append(name).Append(':').Append(color).Append(';');
    }

    /// <summary>
    /// Blends <paramref name="color"/> towards <paramref name="back"/> by
    /// <paramref name="weight"/>.
    /// </summary>
    /// <param name="back">
    /// The opaque colour the result must be seen against — usually
    /// <c>--p-surface</c>.
    /// </param>
    private static string? Mix(string? color, string back, double weight)
    {
        if (Rgb(color) is not { } c || Rgb(back) is not { } b) return null;
        // The weight is the share of the colour, so 0 returns the back colour unchanged. If either
        // input is unparsable the result is null and Append drops the variable.
        return $"#{Channel(c.R, b.R, weight):X2}{Channel(c.G, b.G, weight):X2}{Channel(c.B, b.B, weight):X2}";
    }

    private static int Channel(int color, int back, double weight)
        => (int)Math.Round(back + (color - back) * weight);

    public static string TextOn(string background)
        => Contrast(background, "#000000") >= Contrast(background, "#FFFFFF") ? "#000000" : "#FFFFFF";

    /// <summary>Contraste WCAG entre deux couleurs (1 à 21).</summary>
    public static double Contrast(string? a, string? b)
    {
        // Returning 1, the minimum ratio, makes unreadable colours count as having no contrast.
        if (Rgb(a) is not { } ca || Rgb(b) is not { } cb) return 1;
        var la = Luminance(ca);
        var lb = Luminance(cb);
        // The ratio runs from 1 to 21. Black on white is (1 + 0.05) / (0 + 0.05) = 21.
        return (Math.Max(la, lb) + 0.05) / (Math.Min(la, lb) + 0.05);
    }

    private static double Luminance((int R, int G, int B) c)
    {
        static double Linear(int channel)
        {
            var v = channel / 255.0;
            return v <= 0.03928 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
        }
        return 0.2126 * Linear(c.R) + 0.7152 * Linear(c.G) + 0.0722 * Linear(c.B);
    }

    private static (int R, int G, int B)? Rgb(string? value)
    {
        var color = Color(value);
        // Only #RRGGBB or #RRGGBBAA lengths are read. Just the six digits after the first
        // character are parsed, so any alpha pair is ignored.
        if (color is not { Length: 7 or 9 }) return null;
        return int.TryParse(color.AsSpan(1, 6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb)
            ? ((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF)
            : null;
    }
}
