/*
 * Network reachability state: the current and last working Wi-Fi SSID, the last server contact in
 * UTC, a server probe and a permission check.
 */
namespace SelvoLio.Services;

public interface INetworkInfoService
{
    string? LastWorkingWifiSsid { get; }
    DateTime? LastServerContactUtc { get; }
    string? ReadCurrentSsid();
    void RecordServerReachable();
    Task<bool> ProbeServerAsync();
    Task<bool> EnsurePermissionAsync();
}
