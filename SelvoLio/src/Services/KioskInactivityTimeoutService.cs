/*
 * Kiosk variant of the inactivity watcher that always shows its warning as an overlay. The warning
 * comes from the injected factory if one is set, then from the kiosk dialog config, then from the
 * generic overlay. A timeout navigates to the target route, which stops the service; any other
 * answer restarts the timer.
 */
using Brimera.Objects.Kiosk;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Service de surveillance d'inactivité pour les applications Kiosk
/// </summary>
public class KioskInactivityTimeoutService : InactivityTimeoutService, IKioskInactivityTimeoutService
{
    private readonly ILogger<KioskInactivityTimeoutService> _KioskLogger;

    public KioskInactivityTimeoutService(ILogger<KioskInactivityTimeoutService> logger) : base(logger)
    {
        _KioskLogger = logger;
        // Kiosk values are only used once UpdateKioskDialogConfig has supplied a config; until
        // then HasKioskConfig is false and the base configuration applies.
        IsKioskMode = true;
        IsOverlay = true; // overlay, pas de page modale
    }

    protected override async Task ShowWarningDialogAsync()
    {
        // Stop may have run between the timer firing and this main-thread call.
        if (!_IsActive)
        {
            _IsWarningDialogOpen = false;
            return;
        }

        try
        {
            bool isAccessibilityMode = false;

            // Affiche l'overlay d'avertissement kiosk
            InactivityTimeoutDialogResult result;

            var overlayFactory = WarningOverlayFactory;
            if (overlayFactory != null)
            {
                result = await overlayFactory(WarningCountdownSeconds);
            }
            else if (HasKioskConfig)
            {
                result = await new KioskInactivityTimeoutOverlayViewModel(_KioskDialogConfig!, isAccessibilityMode).ShowAsync();
            }
            else
            {
                result = await new InactivityTimeoutOverlayViewModel(WarningMessage, WarningCountdownSeconds, isAccessibilityMode).ShowAsync();
            }

            // Cleared before navigating or restarting so that ResetTimer accepts activity again.
            _IsWarningDialogOpen = false;

            if (result == InactivityTimeoutDialogResult.Timeout)
            {
                _KioskLogger.LogWarning("Timeout Kiosk confirmé - Navigation vers {TargetRoute}", TargetRoute);
                await NavigateToTargetAsync();
            }
            else
            {
                _KioskLogger.LogInformation("Utilisateur Kiosk a interrompu le timeout - Redémarrage du timer");
                // The timer does not auto-reset, so Start begins a new full interval.
                _InactivityTimer?.Start();
            }
        }
        catch (Exception ex)
        {
            _KioskLogger.LogError(ex, "Erreur lors de l'affichage de l'overlay d'inactivité Kiosk");
            _IsWarningDialogOpen = false;
        }
    }
}
