/*
 * Lists recovery actions for a diagnostic report, opens the matching settings screen or QR
 * pairing, and tells whether pairing is possible.
 */
namespace SelvoLio.Services;

public enum NetworkRecoveryAction { Retry, WifiSettings, LocationPermission, LocationSettings, PairQr }

public interface INetworkRecoveryService
{
    bool CanPair { get; }
    IReadOnlyList<NetworkRecoveryAction> GetActions(NetworkDiagnosticReport report);
    Task<NetworkRecoveryResult> OpenSettingsAsync(NetworkRecoveryAction action, CancellationToken cancellationToken = default);
    Task<NetworkRecoveryResult> PairByQrAsync();
}
