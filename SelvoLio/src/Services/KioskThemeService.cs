/*
 * Keeps the current color palette, tells listeners when it changes and picks the app's light or
 * dark theme from a palette's name. ApplyPalette stores the palette and raises PaletteChanged
 * first, then runs ApplyPaletteInternal on the UI dispatcher, but only if an application with
 * resources exists. DetectAndApplyAppTheme writes UserAppTheme and saves it through the settings
 * service only when the theme actually differs.
 */
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources;

namespace SelvoLio.Services;

public class KioskThemeService : IKioskThemeService
{
    private readonly ISettingsService _settingsService;
    private ColorPalette _currentPalette;

    public KioskThemeService(ISettingsService settingsService)
    {
        this._settingsService = settingsService;
        this._currentPalette = ColorPalette.DefaultPalette;
    }

    public ColorPalette CurrentPalette
    {
        get => this._currentPalette;
        // Every assignment raises PaletteChanged, even when the same palette is assigned again.
        private set
        {
            _currentPalette = value;
            PaletteChanged?.Invoke(this, value);
        }
    }

    public event EventHandler<ColorPalette>? PaletteChanged;

    public void ApplyPalette(ColorPalette palette)
    {
        // Listeners are notified before the resource check, so they hear of the change even when
        // no application is running yet.
        this.CurrentPalette = palette;

        if (Microsoft.Maui.Controls.Application.Current?.Resources == null)
            return;

        // From a background thread the work is queued on the dispatcher and runs later; on the UI
        // thread it runs at once.
        if (Microsoft.Maui.Controls.Application.Current.Dispatcher.IsDispatchRequired)
        {
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() => ApplyPaletteInternal(palette));
        }
        else
        {
            ApplyPaletteInternal(palette);
        }
    }

    private void ApplyPaletteInternal(ColorPalette palette)
    {
    }

    public void DetectAndApplyAppTheme(ColorPalette palette)
    {
        if (Microsoft.Maui.Controls.Application.Current == null)
            return;

        // Palette name must end with 'Dark' or be 'Black'
        var systemTheme = palette.Name.EndsWith("Dark") || palette.Name == "Black"
            ? AppTheme.Dark
            : AppTheme.Light;

        // For example "OceanDark" and "Black" give Dark, while "oceandark" gives Light because
        // EndsWith here is case-sensitive.
        if (Microsoft.Maui.Controls.Application.Current.UserAppTheme != systemTheme)
        {
            // The enum's integer value is what gets stored as ThemeId.
            Microsoft.Maui.Controls.Application.Current.UserAppTheme = systemTheme;
            // Save theme preference
            _settingsService.ThemeId = (int)systemTheme;
        }
    }
}
