/*
 * Keeps the cash-counting component re-rendering whenever its view model, its collection of cash
 * lines or any single line raises a change. Line subscriptions are rebuilt on every collection
 * change and tracked in a set, so they can be detached before each rebuild and on disposal.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Compteur d'espèces par scan sur Pad/Poste partagé : saisie de billets et pièces.
/// </summary>
public partial class PadScannedCashCounter : ComponentBase, IDisposable
{
    private readonly string[] _Digits = ["1", "2", "3", "4", "5", "6", "7", "8", "9", "0"];
    private readonly decimal[] _Denominations = [0.01M, 0.02M, 0.05M, 0.10M, 0.20M, 0.50M, 1M,
                                                  2M, 5M, 10M, 20M, 50M, 100M, 200M, 500M];
    /// <summary>
    /// Lines currently subscribed, kept so handlers can still be removed after a line has left
    /// CashItems.
    /// </summary>
    private readonly HashSet<CashItemModel> _Items = [];

    [Parameter, EditorRequired]
    public CashCounterViewModel Vm { get; set; }

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += Changed;
        Vm.CashItems.CollectionChanged += ItemsChanged;
        ObserveItems();
    }

    private Task ScanAsync() => Vm.ViewModelService.OpenCashCounterScannerAsync(Vm);

    // Chaque ligne est observée pour rafraîchir le sélectionné et les quantités
    private void ObserveItems()
    {
        // Detach old handlers first; otherwise a line kept across rebuilds would receive a second
        // handler.
        foreach (var item in _Items)
            item.PropertyChanged -= Changed;

        _Items.Clear();

        foreach (var item in Vm.CashItems)
        {
            _Items.Add(item);
            item.PropertyChanged += Changed;
        }
    }

    /// <summary>
    /// InvokeAsync schedules the re-render on the component's dispatcher, whichever thread raised
    /// the event.
    /// </summary>
    private void Changed(object sender, PropertyChangedEventArgs args) => _ = InvokeAsync(StateHasChanged);
    private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
        ObserveItems();
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= Changed;
        Vm.CashItems.CollectionChanged -= ItemsChanged;
        foreach (var item in _Items)
            item.PropertyChanged -= Changed;
    }
}
