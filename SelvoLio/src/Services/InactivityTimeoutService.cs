using Brimera.Objects.Kiosk;
using SelvoLio.Models;
using SelvoLio.Views.Dialogs;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Service de surveillance d'inactivité pour applications POS standard
/// </summary>
public class InactivityTimeoutService : IInactivityTimeoutService, IDisposable
{
    protected readonly ILogger<InactivityTimeoutService> _Logger;
    protected System.Timers.Timer? _InactivityTimer;
    protected InactivityTimeoutConfiguration _Configuration;
    protected KioskInactivityDialogConfig? _KioskDialogConfig;
    protected KioskAppConfig? _KioskAppConfig;
    protected bool _IsActive = false;
    protected bool _IsWarningDialogOpen = false;
    private DateTime _LastResetUtc = DateTime.MinValue;
    protected readonly SemaphoreSlim _Semaphore = new(1, 1);

    /// <summary>
    /// Indique si le service est actif
    /// </summary>
    public bool IsActive => _IsActive;

    /// <summary>
    /// Indique si le service fonctionne en mode Kiosk (avec dialogue configurable)
    /// </summary>
    public bool IsKioskMode { get; set; }

    /// <summary>
    /// Indique si le dialogue d'alerte s'affiche en overlay sur l'écran courant
    /// au lieu d'ouvrir une page dédiée.
    /// </summary>
    public bool IsOverlay { get; set; }

    /// <summary>
    /// Action de navigation fournie par l'utilisation (optionnelle).
    /// Si non fournie, le service gère sa propre navigation.
    /// </summary>
    public Func<string, System.Threading.Tasks.Task>? NavigateAction { get; set; }

    /// <summary>
    /// Fabrique de l'overlay d'avertissement :
    /// reçoit le compte à rebours, renvoie la réponse de l'utilisateur.
    /// </summary>
    public Func<int, Task<InactivityTimeoutDialogResult>>? WarningOverlayFactory { get; set; }

    /// <summary>
    /// Kiosk values are used only when kiosk mode is on and a kiosk dialog config has been
    /// supplied; otherwise every setting below falls back to _Configuration.
    /// </summary>
    protected bool HasKioskConfig => IsKioskMode && _KioskDialogConfig != null;

    /// <summary>
    /// The kiosk branch relies on _KioskAppConfig being set, which UpdateKioskDialogConfig sets
    /// together with _KioskDialogConfig.
    /// </summary>
    protected bool IsEnabled => HasKioskConfig ? _KioskAppConfig!.IsInactivityDialogEnabled : _Configuration.IsEnabled;

    protected int InactivityDurationSeconds => HasKioskConfig ? _KioskDialogConfig!.InactivityDurationSeconds : _Configuration.InactivityDurationSeconds;

    protected int WarningCountdownSeconds => HasKioskConfig ? _KioskDialogConfig!.WarningCountdownSeconds : _Configuration.WarningCountdownSeconds;

    public string WarningMessage => HasKioskConfig ? _KioskDialogConfig!.Message.Text : _Configuration.WarningMessage;

    protected string TargetRoute => HasKioskConfig ? _KioskDialogConfig!.TargetRoute : _Configuration.TargetRoute;

    public InactivityTimeoutService(ILogger<InactivityTimeoutService> logger)
    {
        _Logger = logger;

        _Configuration = new InactivityTimeoutConfiguration();
    }

    public void Start()
    {
        if (!IsEnabled)
        {
            _Logger.LogDebug("Service d'inactivité non démarré car désactivé dans la configuration");
            return;
        }

        if (_IsActive)
        {
            _Logger.LogDebug("Service d'inactivité déjà actif");
            return;
        }

        _Logger.LogInformation("Démarrage du service d'inactivité (Kiosk: {IsKiosk}) - Durée: {Duration}s",
            HasKioskConfig, InactivityDurationSeconds);

        // Crée et démarre le timer
        _InactivityTimer?.Dispose();
        // The interval is in milliseconds, so 60 seconds of inactivity gives 60000.
        _InactivityTimer = new System.Timers.Timer(InactivityDurationSeconds * 1000);
        _InactivityTimer.Elapsed += OnInactivityTimerElapsed;
        // A single fire per cycle; the timer is restarted explicitly after the user dismisses the
        // warning or on a reset.
        _InactivityTimer.AutoReset = false; // Un seul déclenchement par cycle
        _InactivityTimer.Start();

        _IsActive = true;
    }

    public void Stop()
    {
        if (!_IsActive)
            return;

        _Logger.LogInformation("Arrêt du service d'inactivité");

        _InactivityTimer?.Stop();
        _InactivityTimer?.Dispose();
        _InactivityTimer = null;

        _IsActive = false;
        // Clearing the flag lets a later Start show the warning again even if a dialog was open
        // when stopping.
        _IsWarningDialogOpen = false;
    }

    public void ResetTimer()
    {
        // While the warning is shown, user activity must not restart the timer; the dialog result
        // decides what happens next.
        if (!IsEnabled || !_IsActive || _IsWarningDialogOpen)
            return;

        // Throttle : ignore les resets trop rapproches (rafale de TextChanged / scroll)
        var now = DateTime.UtcNow;
        // Resets closer than 500 ms are dropped; a reset at 0 ms and another at 300 ms leaves the
        // first cycle running.
        if (now - _LastResetUtc < TimeSpan.FromMilliseconds(500))
            return;
        _LastResetUtc = now;

        _Logger.LogDebug("Réinitialisation du timer d'inactivité");

        // Arrête l'intervalle courant et démarre un nouveau cycle complet.
        _InactivityTimer?.Stop();
        // Stop then Start restarts the full interval rather than continuing the remaining time.
        _InactivityTimer?.Start();
    }

    public void UpdateConfiguration(InactivityTimeoutConfiguration configuration)
    {
        _Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));

        _Logger.LogInformation("Configuration mise à jour - Enabled: {Enabled}, Inactivité: {InactivityDuration}s, Avertissement: {WarningDuration}s",
            _Configuration.IsEnabled, _Configuration.InactivityDurationSeconds, _Configuration.WarningCountdownSeconds);

        // Redémarre le service avec la nouvelle configuration
        if (_IsActive)
        {
            // Stop then Start rebuilds the timer so a new duration takes effect; Start does
            // nothing if the new configuration is disabled.
            Stop();
            Start();
        }
    }

    public void UpdateKioskDialogConfig(KioskAppConfig kioskAppConfig, KioskInactivityDialogConfig kioskConfig)
    {
        _KioskAppConfig = kioskAppConfig ?? throw new ArgumentNullException(nameof(kioskAppConfig));
        _KioskDialogConfig = kioskConfig ?? throw new ArgumentNullException(nameof(kioskConfig));

        _Logger.LogInformation("Configuration kiosk mise à jour - Enabled: {Enabled}, Inactivité: {InactivityDuration}s, Avertissement: {WarningDuration}s",
            kioskAppConfig.IsInactivityDialogEnabled, kioskConfig.InactivityDurationSeconds, kioskConfig.WarningCountdownSeconds);

        // Redémarre le service avec la nouvelle configuration
        if (_IsActive)
        {
            Stop();
            Start();
        }
    }

    /// <summary>
    /// async void because this is an event handler; the semaphore keeps two elapsed events from
    /// showing two warnings at once.
    /// </summary>
    private async void OnInactivityTimerElapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        await _Semaphore.WaitAsync();
        try
        {
            if (_IsWarningDialogOpen)
                return;

            // Set before showing the dialog so ResetTimer is ignored for the whole warning.
            _IsWarningDialogOpen = true;

            _Logger.LogWarning("Inactivité détectée - Affichage du dialogue d'avertissement");

            // Déclenche l'affichage sur le thread principal
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await ShowWarningDialogAsync();
            });
        }
        finally
        {
            // Released only once the dialog has closed and its result has been handled.
            _Semaphore.Release();
        }
    }

    protected virtual async Task ShowWarningDialogAsync()
    {
        // Stop may have run between the timer firing and this call, so nothing is shown.
        if (!_IsActive)
        {
            _IsWarningDialogOpen = false;
            return;
        }

        try
        {
            bool isAccessibilityMode = false;

            var overlayFactory = WarningOverlayFactory;
            var result = overlayFactory != null
                ? await overlayFactory(WarningCountdownSeconds)
                : await ShowNativeWarningAsync(isAccessibilityMode);

            // Cleared before acting on the result so the restarted timer can be reset again by
            // user activity.
            _IsWarningDialogOpen = false;

            if (result == InactivityTimeoutDialogResult.Timeout)
            {
                _Logger.LogWarning("Timeout confirmé - Navigation vers {TargetRoute}", TargetRoute);
                await NavigateToTargetAsync();
            }
            else
            {
                _Logger.LogInformation("Utilisateur a interrompu le timeout - Redémarrage du timer");
                // The timer with AutoReset off can be started again for a new full cycle.
                _InactivityTimer?.Start();
            }
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur lors de l'affichage du dialogue d'inactivité");
            // The timer is not restarted here, so after an error no further warning appears until
            // a reset restarts it.
            _IsWarningDialogOpen = false;
        }
    }

    public async Task<InactivityTimeoutDialogResult> ShowNativeWarningAsync(bool isAccessibilityMode = false)
    {
        // Mode overlay : pas de page modale => l'overlay assombrit l'écran en
        // cours ; OUI/NON renvoient le résultat au timer
        // exactement comme le dialogue modal.
        if (IsOverlay)
            return await new InactivityTimeoutOverlayViewModel(
                WarningMessage, WarningCountdownSeconds, isAccessibilityMode).ShowAsync();

        return await new InactivityTimeoutDialogModel(
            WarningMessage, WarningCountdownSeconds, isAccessibilityMode).ShowAsync();
    }

    protected async Task NavigateToTargetAsync()
    {
        try
        {
            // Stopped before navigating so the target page starts with the service inactive; the
            // caller must Start it again.
            Stop();

            // Utilise l'action de navigation fournie par l'utilisateur si disponible
            if (NavigateAction != null)
            {
                await NavigateAction(TargetRoute);
            }
            else
            {
                // Fallback vers la navigation Shell si aucune action n'est fournie
                _Logger.LogWarning("NavigateAction is null, using Shell.Current.GoToAsync as fallback");
                // Used only when no NavigateAction has been set by the caller.
                await Shell.Current.GoToAsync(TargetRoute);
            }
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Erreur lors de la navigation vers {TargetRoute}", TargetRoute);
        }
    }

    public void Dispose()
    {
        Stop();
        _Semaphore?.Dispose();
    }
}
