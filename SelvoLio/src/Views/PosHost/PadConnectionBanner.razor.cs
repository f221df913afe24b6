/*
 * Shows a banner during a sale when the server has gone unreached for over 15 seconds, in
 * connection mode 0, with an address set and no network diagnostic open. Refresh recomputes this
 * on each session change and on each one-second tick. The tick loop also probes the server once
 * contact is over 8 seconds old. A dismissal lasts until contact returns.
 */
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Services;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Rappel, pendant une vente, que le POS ne joint plus le serveur caisse.
/// </summary>
public partial class PadConnectionBanner : ComponentBase, IDisposable
{
    [Inject] private BlazorHostSession Session { get; set; }
    [Inject] private ISuperSettingsService Settings { get; set; }
    [Inject] private INetworkInfoService NetworkInfo { get; set; }

    /// <summary>
    /// Drives TickAsync; disposing it makes WaitForNextTickAsync return false, ending the loop.
    /// </summary>
    private readonly PeriodicTimer _Ticks = new(TimeSpan.FromSeconds(1));
    private DateTime _ObservationStartUtc = DateTime.UtcNow;
    private DateTime _NextProbeUtc = DateTime.MinValue;
    private bool _Visible;
    private bool _Dismissed;
    private bool _WasSaleShown;
    private bool _Disposed;

    protected override void OnInitialized()
    {
        Session.HostStateChanged += Changed;
        Refresh();
        _ = TickAsync();
    }

    private void Changed() => InvokeAsync(Refresh);

    private void Refresh()
    {
        if (_Disposed) return;

        // With no recorded contact, the clock restarts when a sale opens.
        if (Session.IsSaleShown && !_WasSaleShown) _ObservationStartUtc = DateTime.UtcNow;
        _WasSaleShown = Session.IsSaleShown;

        var unreachable = DateTime.UtcNow - (NetworkInfo.LastServerContactUtc ?? _ObservationStartUtc) > TimeSpan.FromSeconds(15);
        // Contact is back, so the next outage shows the banner again.
        if (!unreachable) _Dismissed = false;

        var shouldShow = unreachable && !_Dismissed && Session.IsSaleShown
            && !Session.IsNetworkDiagnosticShown
            && Settings.ApiConnectionMode == 0
            && !string.IsNullOrWhiteSpace(Settings.RenriLiaIp);

        // Re-render only when visibility flips.
        if (_Visible == shouldShow) return;
        _Visible = shouldShow;
        StateHasChanged();
    }

    private void Dismiss()
    {
        _Dismissed = true;
        Refresh();
    }

    private async Task TickAsync()
    {
        while (await _Ticks.WaitForNextTickAsync())
        {
            var now = DateTime.UtcNow;
            if (Session.IsSaleShown && now >= _NextProbeUtc
                && now - (NetworkInfo.LastServerContactUtc ?? _ObservationStartUtc) > TimeSpan.FromSeconds(8))
            {
                // With last contact at second 0, the first probe fires near second 9 and the next
                // no sooner than 17.
                _NextProbeUtc = now + TimeSpan.FromSeconds(8);
                await NetworkInfo.ProbeServerAsync();
            }

            await InvokeAsync(Refresh);
        }
    }

    public void Dispose()
    {
        // Refresh calls already queued through InvokeAsync then return early.
        _Disposed = true;
        Session.HostStateChanged -= Changed;
        _Ticks.Dispose();
    }
}
