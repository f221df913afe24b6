/*
 * Shows the closed banner while the sales lock service reports a state, re-rendering on its
 * Changed event. It also asks the service to refresh when the host switches to showing the sale,
 * and Dispose removes the subscriptions made in OnInitialized.
 */
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Bandeau "Fermé" du Pad : affiché tant que SalesLockService expose un état ;
/// rafraîchi quand l'hôte affiche la Vente.
/// </summary>
public partial class PadSalesLockBanner : ComponentBase, IDisposable
{
    bool _WasSaleShown;

    [Inject] BlazorHostSession Session { get; set; } = null!;
    [Inject] Services.SalesLockService SalesLock { get; set; } = null!;

    protected override void OnInitialized()
    {
        SalesLock.Changed += Changed;
        Session.HostStateChanged += OnHostStateChanged;
        _WasSaleShown = Session.IsSaleShown;
        SalesLock.Start();
    }

    /// <summary>
    /// InvokeAsync runs the re-render on the component's dispatcher, whichever thread raises
    /// Changed.
    /// </summary>
    void Changed() => _ = InvokeAsync(StateHasChanged);

    void OnHostStateChanged()
    {
        // Only a change from hidden to shown triggers a refresh, and the returned task is not
        // awaited.
        if (Session.IsSaleShown && !_WasSaleShown)
            SalesLock.RefreshAsync();
        _WasSaleShown = Session.IsSaleShown;
    }

    public void Dispose()
    {
        SalesLock.Changed -= Changed;
        Session.HostStateChanged -= OnHostStateChanged;
    }
}
