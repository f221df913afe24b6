using Brimera.Objects.UIConfig;

namespace SelvoLio.Services;

/// <summary>
/// Palette active exposée aux vues Blazor (Zones, Chips…) sans passer par JSRuntime.
/// Le Theme MudBlazor a ses propres couleurs ; cette classe sert aux parties custom
/// (zones du canvas Caisse, chips de table, etc.).
/// </summary>
public static class AppPalette
{
    /// <summary>
    /// Starts on the default palette so views can read it before any Set call.
    /// </summary>
    public static ColorPalette Current { get; private set; } = ColorPalette.DefaultPalette;

    /// <summary>
    /// Null falls back to the default, so Current is never null.
    /// </summary>
    public static void Set(ColorPalette palette) => Current = palette ?? ColorPalette.DefaultPalette;
}
