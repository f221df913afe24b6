/*
 * Assembles the MudBlazor theme for the app from three parts: a light palette and a dark palette,
 * a default corner radius, and a typography scale. The two palettes set the same color slots, so
 * MudBlazor finds a value for each of them whether it is rendering in light or in dark mode. Every
 * typography variant uses the same font stack, so variants differ only in size, weight, line
 * height and, for Default and Button, letter spacing. Palette properties and typography variants
 * that are not set here keep whatever their own constructors assign.
 */
using MudBlazor;

namespace Brimera.Blazor.Core.Theming;

/// <summary>
/// Each typography variant lists the font stack in full. The browser uses the first font it has and
/// ends at the generic sans-serif family, so text still renders when none of the named fonts is
/// installed. Sizes are in rem, so they follow the root font size: at a 16px root, 0.875rem is 14px
/// and H1's 2.25rem is 36px. Line heights have no unit, so each multiplies its own font size. The
/// disabled action colors are rgba values with low alpha, so they blend with the surface beneath
/// rather than replacing it.
/// </summary>
public static class DalmevoTheme
{
    /// <summary>
    /// The property has an expression body, so every read builds a new MudTheme, and a caller that
    /// changes the returned object never affects the theme that other reads return. Button sets
    /// TextTransform to none, so button labels keep the letter case they are written in. Success
    /// and its contrast text are the same in both palettes, while the other status colors and
    /// contrast texts are set separately for each palette. The 8px DefaultBorderRadius is the
    /// single corner rounding that components take from the layout properties.
    /// </summary>
    public static MudTheme DefaultTheme => new()
    {
        PaletteLight = new PaletteLight
        {
            Primary = "#18181b",
            PrimaryContrastText = "#ffffff",
            Secondary = "#52525b",
            SecondaryContrastText = "#ffffff",
            Tertiary = "#27272a",
            TertiaryContrastText = "#ffffff",
            Background = "#f4f4f5",
            Surface = "#ffffff",
            DrawerBackground = "#ffffff",
            DrawerText = "#09090b",
            DrawerIcon = "#52525b",
            AppbarBackground = "#ffffff",
            AppbarText = "#09090b",
            TextPrimary = "#09090b",
            TextSecondary = "#52525b",
            ActionDefault = "#52525b",
            ActionDisabled = "rgba(0,0,0, 0.26)",
            ActionDisabledBackground = "rgba(0,0,0, 0.12)",
            Divider = "#e4e4e7",
            DividerLight = "#f4f4f5",
            TableLines = "#e4e4e7",
            LinesDefault = "#e4e4e7",
            LinesInputs = "#d4d4d8",
            Success = "#10b981",
            SuccessContrastText = "#ffffff",
            Warning = "#f59e0b",
            WarningContrastText = "#0f172a",
            Error = "#ef4444",
            ErrorContrastText = "#ffffff",
            Info = "#06b6d4",
            InfoContrastText = "#ffffff",
        },

        PaletteDark = new PaletteDark
        {
            Primary = "#e2e8f0",
            PrimaryContrastText = "#09090b",
            Secondary = "#a1a1aa",
            SecondaryContrastText = "#09090b",
            Tertiary = "#cbd5e1",
            TertiaryContrastText = "#0f172a",
            Background = "#09090b",
            Surface = "#18181b",
            DrawerBackground = "#18181b",
            DrawerText = "#f4f4f5",
            DrawerIcon = "#a1a1aa",
            AppbarBackground = "#18181b",
            AppbarText = "#f4f4f5",
            TextPrimary = "#fafafa",
            TextSecondary = "#a1a1aa",
            ActionDefault = "#a1a1aa",
            ActionDisabled = "rgba(255,255,255, 0.15)",
            ActionDisabledBackground = "rgba(255,255,255, 0.06)",
            Divider = "#3f3f46",
            DividerLight = "#18181b",
            TableLines = "#3f3f46",
            LinesDefault = "#3f3f46",
            LinesInputs = "#52525b",
            Success = "#10b981",
            SuccessContrastText = "#ffffff",
            Warning = "#fbbf24",
            WarningContrastText = "#0f172a",
            Error = "#f87171",
            ErrorContrastText = "#ffffff",
            Info = "#22d3ee",
            InfoContrastText = "#0f172a",
        },

        LayoutProperties = new LayoutProperties
        {
            DefaultBorderRadius = "8px",
        },

        Typography = new Typography
        {
            Default = new DefaultTypography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "0.875rem",
                FontWeight = "400",
                LineHeight = "1.43",
                LetterSpacing = ".01071em",
            },

            Button = new ButtonTypography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "0.875rem",
                FontWeight = "600",
                LineHeight = "1.2",
                LetterSpacing = ".02857em",
                TextTransform = "none",
            },

            H1 = new H1Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "2.25rem",
                FontWeight = "700",
                LineHeight = "1.2",
            },

            H2 = new H2Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "1.875rem",
                FontWeight = "700",
                LineHeight = "1.2",
            },

            H3 = new H3Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "1.5rem",
                FontWeight = "600",
                LineHeight = "1.2",
            },

            H4 = new H4Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "1.25rem",
                FontWeight = "600",
                LineHeight = "1.2",
            },

            H5 = new H5Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "1.125rem",
                FontWeight = "700",
                LineHeight = "1.2",
            },

            H6 = new H6Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "1rem",
                FontWeight = "600",
                LineHeight = "1.2",
            },

            Subtitle1 = new Subtitle1Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "1rem",
                FontWeight = "500",
                LineHeight = "1.5",
            },

            Subtitle2 = new Subtitle2Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "0.875rem",
                FontWeight = "600",
                LineHeight = "1.57",
            },

            Body1 = new Body1Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "0.9375rem",
                FontWeight = "400",
                LineHeight = "1.5",
            },

            Body2 = new Body2Typography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "0.875rem",
                FontWeight = "400",
                LineHeight = "1.43",
            },

            Caption = new CaptionTypography
            {
                FontFamily = ["Inter", "Nunito", "Segoe UI", "Arial", "sans-serif"],
                FontSize = "0.75rem",
                FontWeight = "400",
                LineHeight = "1.2",
            },
        }
    };
}
