using Microsoft.Extensions.Logging;
#if WINDOWS
using Windows.Networking.Connectivity;
#endif

namespace SelvoLio.Services;

/// <summary>
/// Reads the current SSID and persists the last Wi-Fi network that reached the server.
/// </summary>
/// <remarks>Creates a service because auto-pairing and the network panel share this memory.</remarks>
public class NetworkInfoService : INetworkInfoService
{
    /// <summary>Limits settings writes while preserving a recent sighting across restarts.</summary>
    readonly static TimeSpan S_RecordInterval = TimeSpan.FromMinutes(1);

    readonly Brimera.Objects.Services.BusinessServices.ISettingsService _SettingsService;
    readonly ILogger<NetworkInfoService> _Logger;
    DateTime _LastRecordUtc;

    /// <summary>Injects local settings and diagnostic logging.</summary>
    public NetworkInfoService(Brimera.Objects.Services.BusinessServices.ISettingsService settingsService, ILogger<NetworkInfoService> logger)
    {
        _SettingsService = settingsService;
        _Logger = logger;
        _LastRecordUtc = DateTime.MinValue;
    }

    /// <inheritdoc/>
    public string? LastWorkingWifiSsid => string.IsNullOrEmpty(_SettingsService.LastWorkingWifiSsid) ? null : _SettingsService.LastWorkingWifiSsid;
    /// <inheritdoc/>
    public DateTime? LastServerContactUtc { get; private set; }

    /// <inheritdoc/>
    public void RecordServerReachable()
    {
        // LastServerContactUtc is updated on every call; only the settings write below is
        // throttled.
        var now = DateTime.UtcNow;
        LastServerContactUtc = now;
        // With _LastRecordUtc starting at DateTime.MinValue, the first call always passes this
        // check; later calls within one minute skip the SSID read and the settings write.
        if (now - _LastRecordUtc < S_RecordInterval)
            return;
        // The timestamp advances before the SSID read, so a call on a non-Wi-Fi connection still
        // starts a new one-minute wait.
        _LastRecordUtc = now;
        var ssid = ReadCurrentSsid();
        // A null SSID never overwrites the remembered network, and an unchanged SSID causes no
        // write and no log entry.
        if (ssid == null || ssid == _SettingsService.LastWorkingWifiSsid)
            return;
        _SettingsService.LastWorkingWifiSsid = ssid;
        _Logger.LogInformation("Réseau Wi-Fi ayant joint le serveur : {Ssid}", ssid);
    }

    /// <summary>
    /// Opens the saved endpoint's TCP listener to prove local server liveness.
    /// </summary>
    public async Task<bool> ProbeServerAsync()
    {
        try
        {
            var ip = _SettingsService.RenriLiaIp;
            if (string.IsNullOrWhiteSpace(ip) || !Uri.TryCreate("http://" + ip, UriKind.Absolute, out var uri) || uri.Host.Length == 0)
                return false;
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(2));
            using var tcp = new System.Net.Sockets.TcpClient();
            await tcp.ConnectAsync(uri.DnsSafeHost, uri.IsDefaultPort ? 3081 : uri.Port, timeout.Token);
            RecordServerReachable();
            return true;
        }
        catch (Exception exception) when (exception is OperationCanceledException || exception is System.Net.Sockets.SocketException)
        {
            return false;
        }
        catch (Exception exception)
        {
            _Logger.LogWarning(exception, "[NetworkInfoService] Sonde du serveur impossible");
            return false;
        }
    }

    /// <inheritdoc/>
    public async Task<bool> EnsurePermissionAsync() => await Task.FromResult(true);

    /// <summary>Blocking WinRT read; an exception becomes a blank value.</summary>
    public string? ReadCurrentSsid()
    {
        try
        {
#if WINDOWS
            var profile = NetworkInformation.GetInternetConnectionProfile();
            // Only a WLAN internet profile yields an SSID; wired or absent connections return
            // null.
            return profile?.IsWlanConnectionProfile == true ? profile.WlanConnectionProfileDetails.GetConnectedSsid() : null;
#else
            // The SSID is read through WinRT, which exists only on Windows.
            return null;
#endif
        }
        catch (Exception exception)
        {
            _Logger.LogWarning(exception, "[NetworkInfoService] Lecture du SSID impossible");
            return null;
        }
    }
}
