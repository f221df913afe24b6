/*
 * Turns a network diagnostic report into recovery actions and carries out the settings and
 * QR-pairing ones. Each action returns a bilingual NetworkRecoveryResult instead of throwing.
 * GetActions maps the causes of non-skipped steps to actions. OpenSettingsAsync and PairByQrAsync
 * run their platform calls on the main thread and turn cancellation and failures into messages.
 * CanPair reads the shared host session and the order view model, so re-pairing is refused while a
 * sale screen holds an order or is busy.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Services;

/// <summary>
/// Offers bounded network repairs after the pure diagnostic names each blocking cause.
/// </summary>
/// <remarks>Creates an injected service because OS launchers and pairing must not enter the pure Blazor service.</remarks>
public sealed class NetworkRecoveryService : INetworkRecoveryService
{
    readonly INetworkInfoService _NetworkInfo;
    readonly BlazorHostSession _Session;
    /// <summary>
    /// Used to resolve PosOrderViewModel and MainViewModel at each use rather than holding them
    /// from construction.
    /// </summary>
    readonly System.IServiceProvider _ServiceProvider;
    readonly ILogger<NetworkRecoveryService> _Logger;

    /// <summary>Injects narrow OS services and the state used to guard pairing availability.</summary>
    public NetworkRecoveryService(INetworkInfoService networkInfo, BlazorHostSession session, System.IServiceProvider serviceProvider, ILogger<NetworkRecoveryService> logger)
    {
        _NetworkInfo = networkInfo; _Session = session; _ServiceProvider = serviceProvider; _Logger = logger;
    }

    /// <inheritdoc/>
    public bool CanPair => OperatingSystem.IsAndroid() && (!_Session.IsSaleShown || _Session.IsPadPosAttached
        && _ServiceProvider.GetRequiredService<PosOrderViewModel>() is { OpSalesOrder: null, IsBusy: false });

    /// <inheritdoc/>
    public IReadOnlyList<NetworkRecoveryAction> GetActions(NetworkDiagnosticReport report)
    {
        // Retry is added before any cause is read, so even a report with no steps yields a
        // one-item list.
        var actions = new List<NetworkRecoveryAction> { NetworkRecoveryAction.Retry };
        // Skipped steps contribute no cause, and a cause shared by several steps is handled once.
        foreach (var cause in report.Steps.Where(step => !step.IsSkipped).Select(step => step.Cause).Distinct())
        {
            // Causes with no case here add nothing in the switch, and the five Wi-Fi and port
            // causes all map to the same WifiSettings action.
            switch (cause)
            {
                case NetworkDiagnosticCause.WifiDisabled:
                case NetworkDiagnosticCause.WifiDisconnected:
                case NetworkDiagnosticCause.UnknownSsid:
                case NetworkDiagnosticCause.WrongNetwork:
                case NetworkDiagnosticCause.PortClosed:
                    actions.Add(NetworkRecoveryAction.WifiSettings);
                    break;
                case NetworkDiagnosticCause.LocationPermission:
                    actions.Add(NetworkRecoveryAction.LocationPermission);
                    break;
                case NetworkDiagnosticCause.LocationDisabled:
                    actions.Add(NetworkRecoveryAction.LocationSettings);
                    break;
            }
            // This check is separate from the switch, so any server address, refusal or
            // unavailability cause adds QR pairing.
            if (cause is NetworkDiagnosticCause.MissingAddress or NetworkDiagnosticCause.InvalidAddress or NetworkDiagnosticCause.NonLocalAddress or NetworkDiagnosticCause.ServerRejected or NetworkDiagnosticCause.Unavailable)
                actions.Add(NetworkRecoveryAction.PairQr);
        }
        // Several causes can add the same action, so duplicates are removed here: causes
        // WifiDisconnected, PortClosed and ServerRejected give Retry, WifiSettings and PairQr once
        // each.
        return [.. actions.Distinct()];
    }

    /// <inheritdoc/>
    public async Task<NetworkRecoveryResult> OpenSettingsAsync(NetworkRecoveryAction action, CancellationToken cancellationToken = default)
    {
        try
        {
            // An already-cancelled token reaches the cancelled message before any prompt or
            // launcher is started.
            cancellationToken.ThrowIfCancellationRequested();
            if (action == NetworkRecoveryAction.LocationPermission)
            {
                // WaitAsync only stops waiting when the token fires; the permission request it
                // wraps keeps running on the main thread.
                var granted = await Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(_NetworkInfo.EnsurePermissionAsync).WaitAsync(cancellationToken);
                return granted ? new NetworkRecoveryResult("Permission accordée ; réessayer le diagnostic.", "Permission granted; retry the diagnostic.")
                               : new NetworkRecoveryResult("Permission refusée : autoriser la localisation dans les réglages de l'application.", "Permission denied: allow location in app settings.");
            }
            // Retry, PairQr or any other value ends here with the unsupported message, so only the
            // two settings actions reach the launcher.
            if (action is not (NetworkRecoveryAction.WifiSettings or NetworkRecoveryAction.LocationSettings))
                return new NetworkRecoveryResult("Action de réglage non prise en charge.", "Unsupported settings action.");

            // These are Windows Settings deep links, which matches the manual fallback message
            // below.
            var uri = action == NetworkRecoveryAction.WifiSettings ? "ms-settings:network-wifi" : "ms-settings:privacy-location";
            // A false return from OpenAsync becomes the "opening refused" message rather than an
            // exception.
            var opened = await Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(() => Microsoft.Maui.ApplicationModel.Launcher.Default.OpenAsync(uri)).WaitAsync(cancellationToken);
            return opened ? new NetworkRecoveryResult("Réglages ouverts ; revenir puis réessayer.", "Settings opened; return and retry.")
                          : new NetworkRecoveryResult("Ouverture refusée : ouvrir les Paramètres Windows manuellement.", "Opening refused: open Windows Settings manually.");
        }
        catch (OperationCanceledException)
        {
            // Covers both the early token check and a cancelled WaitAsync, so callers always get a
            // result object.
            return new NetworkRecoveryResult("Action annulée.", "Action cancelled.");
        }
        catch (Exception exception)
        {
            // Only the exception type name is logged, without its message or stack trace.
            _Logger.LogWarning("Réglages réseau indisponibles ({ExceptionType})", exception.GetType().Name);
            return new NetworkRecoveryResult("Réglages indisponibles : les ouvrir manuellement.", "Settings unavailable: open them manually.");
        }
    }

    /// <inheritdoc/>
    public async Task<NetworkRecoveryResult> PairByQrAsync()
    {
        try
        {
            // Returns before CanPair, which would also be false off Android, so the user gets the
            // platform-specific message instead of the open-order one.
            if (!OperatingSystem.IsAndroid())
                return new NetworkRecoveryResult("Lecture QR disponible sur Android ; utiliser Gérer la connexion sur cet appareil.", "QR scanning is available on Android; use Manage connection on this device.");
            // Checked before the main-thread hop so a refusal returns without touching the UI
            // thread.
            if (!CanPair)
                return new NetworkRecoveryResult("Terminer ou mettre en attente le ticket avant de refaire l'appairage ; aucune vente modifiée.", "Finish or park the order before pairing again; no sale changed.");
            await Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Re-checked on the main thread because the session or order state can change
                // after the first check; if it is false here, nothing runs but the same closing
                // message is still returned.
                if (CanPair) await _ServiceProvider.GetRequiredService<MainViewModel>().PairByQrAsync();
            });
            // The message does not say whether pairing succeeded; rerunning the diagnostic is how
            // that is checked.
            return new NetworkRecoveryResult("Lecteur fermé ; réessayer le diagnostic pour vérifier l'association.", "Scanner closed; retry the diagnostic to check pairing.");
        }
        catch (Exception exception)
        {
            _Logger.LogWarning("Réappairage indisponible ({ExceptionType})", exception.GetType().Name);
            return new NetworkRecoveryResult("Réappairage impossible : revenir à la fiche technique et réessayer.", "Pairing unavailable: return to Device info and retry.");
        }
    }
}
