/*
 * Declares network diagnosis: a full report or a single server probe, both cancellable. It also
 * holds the enums a report uses for cause, route and state. Causes run from Wi-Fi and location
 * settings through address and DNS problems to server, timeout and remote-mode outcomes, with None
 * as the zero value.
 */
namespace SelvoLio.Services;

public interface INetworkDiagnosticService
{
    Task<NetworkDiagnosticReport> DiagnoseAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// cancellationToken comes before readEstablishment, so passing only the flag needs a named
    /// argument.
    /// </summary>
    Task<ServerProbe> ProbeServerAsync(CancellationToken cancellationToken = default, bool readEstablishment = false);
}

public enum NetworkDiagnosticCause
{
    None,
    WifiDisabled,
    WifiDisconnected,
    LocationPermission,
    LocationDisabled,
    UnknownSsid,
    WrongNetwork,
    MissingAddress,
    InvalidAddress,
    DnsFailure,
    PortClosed,
    NonLocalAddress,
    ServerRejected,
    InvalidResponse,
    Timeout,
    Cancelled,
    Unavailable,
    RemoteMode
}

public enum NetworkDiagnosticRoute
{
    Unknown,
    Wifi,
    Mobile,
    Wired,
    Remote
}

public enum NetworkDiagnosticState
{
    Ok,
    Warning,
    Failure,
    Unknown,
    Neutral
}
