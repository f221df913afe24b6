/*
 * Switches and configures kiosk mode, raises KioskModeExitRequested, and tries to restore the
 * shell, reporting success as a bool.
 */
namespace SelvoLio.Services.Kiosk;

public interface IKioskModeService
{
    void EnableKioskMode();
    void DisableKioskMode();
    bool IsKioskModeEnabled { get; }
    void ConfigureOptions(KioskModeOptions options);

    event EventHandler KioskModeExitRequested;

    Task<bool> TryRestoreShellAsync();
}
