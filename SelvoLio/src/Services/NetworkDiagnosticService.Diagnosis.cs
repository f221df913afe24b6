/*
 * Checks, step by step, the route to the local till server and reports each step in French and
 * English. Remote connection modes skip every check. Otherwise the address setting is validated,
 * the port is probed through INetworkInfoService only when the address is usable, and the server's
 * version is requested through PosMachineApiService only when the port answers; a step after a
 * failed one is marked skipped. ProbeServerAsync also works alone and records each successful
 * contact on INetworkInfoService.
 */
namespace SelvoLio.Services;

/// <summary>
/// Checks the way to the till server in the order a failure is found: the server address setting, the server's
/// port, then an answer through the app's own transport (the server's version, and on request its establishment).
/// A device in remote mode (web API, cloud, Hub) has no local server to check.
/// </summary>
public class NetworkDiagnosticService : INetworkDiagnosticService
{
    private readonly Brimera.Objects.Services.BusinessServices.ISuperSettingsService _SettingsService;
    private readonly INetworkInfoService _NetworkInfo;
    private readonly Brimera.Objects.Services.ApiServices.PosMachineApiService _PosMachineApi;
    private readonly Brimera.Objects.Services.ApiServices.BusinessEntityApiService _BusinessEntityApi;

    public NetworkDiagnosticService(Brimera.Objects.Services.BusinessServices.ISuperSettingsService settingsService, INetworkInfoService networkInfo,
        Brimera.Objects.Services.ApiServices.PosMachineApiService posMachineApi, Brimera.Objects.Services.ApiServices.BusinessEntityApiService businessEntityApi)
    {
        _SettingsService = settingsService;
        _NetworkInfo = networkInfo;
        _PosMachineApi = posMachineApi;
        _BusinessEntityApi = businessEntityApi;
    }

    /// <summary>
    /// Read from the current BusinessContext on every access, so a mode change applies to the next
    /// call.
    /// </summary>
    private static bool IsRemote => Brimera.ApplicationObjects.BusinessContext.Current.ApiConnectionMode
        is Brimera.ApplicationObjects.EApiConnectionMode.WebApi or Brimera.ApplicationObjects.EApiConnectionMode.Cloud or Brimera.ApplicationObjects.EApiConnectionMode.Hub;

    /// <summary>
    /// True for an address of the local network: private IPv4 ranges (10/8, 172.16/12, 192.168/16),
    /// link-local, loopback, and IPv6 link-local, site-local or unique-local (fc00::/7).
    /// </summary>
    public static bool IsLocal(System.Net.IPAddress address)
    {
        if (address.IsIPv4MappedToIPv6) address = address.MapToIPv4();
        if (System.Net.IPAddress.IsLoopback(address)) return true;
        if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            return address.IsIPv6LinkLocal || address.IsIPv6SiteLocal || address.IsIPv6UniqueLocal;
        var b = address.GetAddressBytes();
        return b[0] == 10 || b[0] == 172 && b[1] >= 16 && b[1] <= 31 || b[0] == 192 && b[1] == 168 || b[0] == 169 && b[1] == 254;
    }

    /// <summary>Null when the address setting is usable, else the cause.</summary>
    private NetworkDiagnosticCause? AddressFault()
    {
        var ip = _SettingsService.RenriLiaIp;
        if (string.IsNullOrWhiteSpace(ip)) return NetworkDiagnosticCause.MissingAddress;
        return Uri.TryCreate("http://" + ip.Trim(), UriKind.Absolute, out var uri) && uri.Host.Length > 0 ? null : NetworkDiagnosticCause.InvalidAddress;
    }

    public async Task<ServerProbe> ProbeServerAsync(CancellationToken cancellationToken = default, bool readEstablishment = false)
    {
        // Remote mode counts as reachable but with WasChecked false, so callers can tell nothing
        // was probed.
        if (IsRemote) return new ServerProbe(true, null, WasChecked: false, Reason: nameof(NetworkDiagnosticCause.RemoteMode));
        if (AddressFault() is { } fault) return new ServerProbe(false, null, Reason: fault.ToString());

        // WaitAsync stops waiting with OperationCanceledException on cancellation; the API call
        // itself is not cancelled.
        var version = await _PosMachineApi.GetAppVersionApiAsync().WaitAsync(cancellationToken);
        if (!version.IsSuccess) return new ServerProbe(false, null, Reason: version.ErrorMessage);
        // A server contact is recorded only after a successful version answer.
        _NetworkInfo.RecordServerReachable();
        if (!readEstablishment) return new ServerProbe(true, version.Data);

        // A failed establishment read does not fail the probe; code and name then stay null.
        var header = await _BusinessEntityApi.GetCurrentBusinessEntityHeaderAsync().WaitAsync(cancellationToken);
        return new ServerProbe(true, version.Data, EstablishmentCode: header.Data?.Code, EstablishmentName: header.Data?.Name);
    }

    public async Task<NetworkDiagnosticReport> DiagnoseAsync(CancellationToken cancellationToken = default)
    {
        var steps = new List<NetworkDiagnosticStep>();
        if (IsRemote)
        {
            steps.Add(new NetworkDiagnosticStep("Serveur de caisse", "Till server", NetworkDiagnosticState.Neutral, NetworkDiagnosticCause.RemoteMode,
                "L'appareil travaille à distance : pas de serveur local à joindre.", "The device works remotely: no local server to reach."));
            return new NetworkDiagnosticReport(steps, _NetworkInfo.LastServerContactUtc, NetworkDiagnosticRoute.Remote);
        }

        var fault = AddressFault();
        steps.Add(fault is { } addressFault
            ? new NetworkDiagnosticStep("Adresse du serveur", "Server address", NetworkDiagnosticState.Failure, addressFault,
                addressFault == NetworkDiagnosticCause.MissingAddress ? "Aucune adresse de serveur : appairer l'appareil." : "L'adresse du serveur n'est pas valable.",
                addressFault == NetworkDiagnosticCause.MissingAddress ? "No server address: pair the device." : "The server address is not valid.")
            : new NetworkDiagnosticStep("Adresse du serveur", "Server address", NetworkDiagnosticState.Ok, NetworkDiagnosticCause.None,
                _SettingsService.RenriLiaIp, _SettingsService.RenriLiaIp));

        // Short-circuits: with an address fault no port probe runs and portOpen stays false.
        bool portOpen = fault == null && await _NetworkInfo.ProbeServerAsync().WaitAsync(cancellationToken);
        steps.Add(fault != null
            ? new NetworkDiagnosticStep("Port du serveur", "Server port", NetworkDiagnosticState.Unknown, NetworkDiagnosticCause.None, string.Empty, string.Empty, IsSkipped: true)
            : portOpen
                ? new NetworkDiagnosticStep("Port du serveur", "Server port", NetworkDiagnosticState.Ok, NetworkDiagnosticCause.None, "Le serveur écoute.", "The server is listening.")
                : new NetworkDiagnosticStep("Port du serveur", "Server port", NetworkDiagnosticState.Failure, NetworkDiagnosticCause.PortClosed,
                    "Le serveur ne répond pas à cette adresse : vérifier qu'il est allumé et sur le même réseau.", "The server does not answer at this address: check that it is on and on the same network."));

        // Covers both an address fault and a closed port, so the answer step is skipped in either
        // case.
        if (!portOpen)
        {
            steps.Add(new NetworkDiagnosticStep("Réponse du serveur", "Server answer", NetworkDiagnosticState.Unknown, NetworkDiagnosticCause.None, string.Empty, string.Empty, IsSkipped: true));
        }
        else
        {
            // Called without readEstablishment, so only the version is read; a failure's Reason is
            // the API error message, reported as ServerRejected.
            var probe = await ProbeServerAsync(cancellationToken);
            steps.Add(probe.IsReachable
                ? new NetworkDiagnosticStep("Réponse du serveur", "Server answer", NetworkDiagnosticState.Ok, NetworkDiagnosticCause.None, "Version " + probe.Version, "Version " + probe.Version)
                : new NetworkDiagnosticStep("Réponse du serveur", "Server answer", NetworkDiagnosticState.Failure, NetworkDiagnosticCause.ServerRejected, probe.Reason ?? string.Empty, probe.Reason ?? string.Empty));
        }
        // Local checks report the route as Unknown; only the remote branch sets Remote.
        return new NetworkDiagnosticReport(steps, _NetworkInfo.LastServerContactUtc, NetworkDiagnosticRoute.Unknown);
    }
}
