/*
 * Shows how many sales wait in the hub queue and the local queue together, and how many of them
 * need checking. Refresh re-reads both queues at start and on either queue's Changed event. A tap
 * opens the list while local sales are pending; otherwise it replays both queues. Before a replay,
 * the user is asked whether the sales to check should be resent.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Encart des ventes en attente.
/// </summary>
public partial class PadQueueBanner : ComponentBase, IDisposable
{
    [Inject] private ViewModelService ViewModelService { get; set; }
    [Inject] private PosSalesQueue LocalQueue { get; set; }
    [Inject] private HubSalesQueue Queue { get; set; }

    private int _Count;
    private int _ToVerify;
    private bool _IsListOpen;

    private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    protected override void OnInitialized()
    {
        // Both subscriptions are removed in Dispose.
        Queue.Changed += OnQueueChanged;
        LocalQueue.Changed += OnQueueChanged;
        Refresh();
    }

    private void Refresh()
    {
        _Count = Queue.Count + LocalQueue.Count;
        // Compteur affiché uniquement si des ventes attendent réellement leur replay
        _ToVerify = _Count > 0 ? Queue.ToVerifyCount + LocalQueue.ToVerifyCount : 0;
    }

    private void OnQueueChanged()
    {
        // InvokeAsync runs the refresh and re-render on the component's dispatcher.
        InvokeAsync(() => { Refresh(); StateHasChanged(); });
    }

    private async Task TapAsync()
    {
        // Ventes locales en attente : le détail passe par la liste
        if (LocalQueue.Count > 0)
        {
            _IsListOpen = true;
        }
        else
        {
            await ReplayAsync();
        }
    }

    private async Task ReplayAsync()
    {
        // With 0 sales to check, no dialog appears and the replay leaves them out. Otherwise they
        // are included only if the user picks "Renvoyer".
        var includeToVerify = _ToVerify > 0
            && await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm,
                "VENTES À VÉRIFIER", $"{_ToVerify} vente(s) refusée(s) par la caisse. Les avez-vous contrôlées à la caisse ? Elles seront renvoyées.",
                null, "Renvoyer", "Plus tard") == true;

        // The hub queue is replayed first, then the local queue, each with the same choice.
        await Queue.ReplayAsync(includeToVerify);
        await LocalQueue.ReplayAsync(includeToVerify);
    }

    public void Dispose()
    {
        Queue.Changed -= OnQueueChanged;
        LocalQueue.Changed -= OnQueueChanged;
    }
}
