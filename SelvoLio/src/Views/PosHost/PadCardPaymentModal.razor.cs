using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Transaction carte bancaire sur Pad/Poste partagé : montant, statut et trames de trace.
/// L'abandon et la validation manuelle restent des actions humaines.
/// </summary>
public partial class PadCardPaymentModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Instance currently subscribed to, kept so the handler can be removed from it once Vm swaps
    /// the collection.
    /// </summary>
    private INotifyCollectionChanged _Trace;

    [Parameter, EditorRequired]
    public CreditCardTransactionOverlayViewModel Vm { get; set; }

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        WatchTrace();
    }

    private void OnChanged(object sender, PropertyChangedEventArgs args)
    {
        // A new collection instance means the old subscription watches a stale list.
        if (args.PropertyName == nameof(Vm.TraceMessages))
            WatchTrace();
        _ = InvokeAsync(StateHasChanged);
    }

    private void OnTraceChanged(object sender, NotifyCollectionChangedEventArgs args)
        => _ = InvokeAsync(StateHasChanged);

    // La collection de trames peut être remplacée par le modèle de vue
    private void WatchTrace()
    {
        // Null only on the first call, before any collection is watched.
        if (_Trace != null)
            _Trace.CollectionChanged -= OnTraceChanged;

        _Trace = Vm.TraceMessages;
        // Assumes Vm.TraceMessages is never null.
        _Trace.CollectionChanged += OnTraceChanged;
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        if (_Trace != null)
            _Trace.CollectionChanged -= OnTraceChanged;
    }
}
