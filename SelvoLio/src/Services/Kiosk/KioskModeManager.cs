namespace SelvoLio.Services.Kiosk;

/// <summary>
/// Singleton helper for accessing kiosk mode functionality.
/// </summary>
public class KioskModeManager {
    private static KioskModeManager S_Instance;
    private readonly IKioskModeService _KioskModeService;

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    public static KioskModeManager Instance {
        get {
            // Reading Instance before Initialize throws instead of returning null, so a missed
            // setup fails at the first use.
            if (S_Instance == null) {
                throw new InvalidOperationException("KioskModeManager must be initialized first. Call Initialize() in MauiProgram.cs");
            }
            return S_Instance;
        }
    }

    /// <summary>
    /// Gets the underlying kiosk mode service.
    /// </summary>
    public IKioskModeService KioskModeService => this._KioskModeService;

    /// <summary>
    /// Gets whether kiosk mode is currently enabled.
    /// </summary>
    public bool IsInKioskMode => this._KioskModeService.IsKioskModeEnabled;

    private KioskModeManager(IKioskModeService kioskModeService) {
        this._KioskModeService = kioskModeService;
    }

    /// <summary>
    /// Initializes the kiosk mode manager with the service.
    /// Call this in MauiProgram.cs after building the app.
    /// </summary>
    public static void Initialize(IKioskModeService kioskModeService) {
        // A second call is ignored, so the first service passed in stays in use for the life of
        // the process.
        if (S_Instance == null) {
            S_Instance = new KioskModeManager(kioskModeService);
        }
    }

    /// <summary>
    /// Enables kiosk mode with default safe settings.
    /// </summary>
    public void EnableKioskMode() {
        // Configure options first
        KioskModeOptions _Options = new KioskModeOptions {
            BlockAltTab = true,
            BlockAltF4 = true,
            BlockWindowsKey = true,
            BlockCtrlEsc = true,
            ForceFullScreen = false, // Set to true if you want forced fullscreen
            BlockEdgeGestures = false,
            HideTaskbar = true,
            MaintainFocus = true,
        };

        // Options are passed before enabling so the service starts with these settings in place
        // rather than whatever it held before.
        this._KioskModeService.ConfigureOptions(_Options);
        this._KioskModeService.EnableKioskMode();
    }

    /// <summary>
    /// Disables kiosk mode.
    /// </summary>
    public void DisableKioskMode() {
        // No options are reset here; the next EnableKioskMode call sets them again.
        this._KioskModeService.DisableKioskMode();
    }
}
