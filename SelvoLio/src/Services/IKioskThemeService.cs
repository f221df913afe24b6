using Brimera.Objects.UIConfig;

namespace SelvoLio.Services;

/// <summary>
/// The kiosk's colour palette: the current one, its change event, and applying one (with the
/// light/dark switch its name implies).
/// </summary>
public interface IKioskThemeService
{
    ColorPalette CurrentPalette { get; }
    event EventHandler<ColorPalette>? PaletteChanged;
    void ApplyPalette(ColorPalette palette);
    void DetectAndApplyAppTheme(ColorPalette palette);
}
