/*
 * Holds interface and session settings as in-memory properties with fixed defaults. ClearAll puts
 * every property back to the value its initializer gives. Nothing here writes to storage, so the
 * values last only as long as the instance.
 */
using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.Settings;

public class CommonSettingsService : ICommonSettingsService
{
    public string SelectedCulture { get; set; } = "fr-FR";
    public bool UseBiometry { get; set; }
    public bool IsDevMode { get; set; }
    public bool IsTraceMode { get; set; }
    public bool IsFullScreen { get; set; } = false;
    public bool EnableAnimations { get; set; } = true;
    public string? LastDeviceId { get; set; }
    public int ThemeId { get; set; } = 0;
    public double TitleFontSize { get; set; } = 18;
    public double NormalPlusFontSize { get; set; } = 16;
    public double NormalFontSize { get; set; } = 14;
    public double SmallFontSize { get; set; } = 12;
    public int CustomKeyboardHeight { get; set; } = 0;
    public bool IsDialogOnBottom { get; set; } = false;

    /// <summary>
    /// Keep these values in step with the initializers above. A new property needs a reset line
    /// here, or ClearAll will leave it unchanged.
    /// </summary>
    public void ClearAll()
    {
        SelectedCulture = "fr-FR";
        UseBiometry = false;
        IsDevMode = false;
        IsTraceMode = false;
        IsFullScreen = false;
        EnableAnimations = true;
        LastDeviceId = null;
        ThemeId = 0;
        CustomKeyboardHeight = 0;
        IsDialogOnBottom = false;
        TitleFontSize = 18;
        NormalPlusFontSize = 16;
        NormalFontSize = 14;
        SmallFontSize = 12;
    }
}
