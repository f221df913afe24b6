/*
 * Contract for an inactivity timer: start, stop and reset it, choose kiosk or overlay
 * presentation, and plug in navigation and warning-overlay callbacks. Its configuration can be
 * replaced at run time, either from an InactivityTimeoutConfiguration or from the kiosk dialog
 * settings.
 */
namespace SelvoLio.Services;

public interface IInactivityTimeoutService
{
    void Start();
    void Stop();
    void ResetTimer();
    bool IsActive { get; }
    bool IsKioskMode { get; set; }
    bool IsOverlay { get; set; }
    Func<string, Task>? NavigateAction { get; set; }
    Func<int, Task<SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult>>? WarningOverlayFactory { get; set; }
    string WarningMessage { get; }
    Task<SelvoLio.Views.Dialogs.InactivityTimeoutDialogResult> ShowNativeWarningAsync(bool isAccessibilityMode = false);
    void UpdateConfiguration(SelvoLio.Models.InactivityTimeoutConfiguration configuration);
    void UpdateKioskDialogConfig(Brimera.Objects.Kiosk.KioskAppConfig kioskAppConfig, Brimera.Objects.Kiosk.KioskInactivityDialogConfig kioskConfig);
}
