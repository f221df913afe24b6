#pragma warning disable BL0006
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Attente de l'automate d'espèces pendant l'encaissement ou le rendu : total à
/// payer / reçu / rendu / reste, puis l'état de l'automate (« INSÉREZ L'ARGENT »,
/// « L'AUTOMATE REND L'ARGENT »…). Réutilise <see cref="PadModal"/> comme hôte.
/// Chaque changement de propriété du VM relance un rendu.
/// </summary>
public partial class PadCashAutomateModal : ComponentBase, IDisposable
{
    /// <summary>ViewModel de l'encaissement automate.</summary>
    [Parameter, EditorRequired] public CashAutomateOverlayViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Subscribes once against the Vm present at initialization; a Vm swapped in later is neither
    /// listened to nor unsubscribed.
    /// </summary>
    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
    }
    //--------------------------------------------------------------------------
    void OnChanged(object? sender, PropertyChangedEventArgs args)
    {
        // PropertyChanged may fire off the renderer's thread, so the render is marshalled through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }
    //--------------------------------------------------------------------------
    public void Dispose()
    {
        // Unhooking keeps a longer-lived Vm from holding and re-rendering a disposed component.
        Vm.PropertyChanged -= OnChanged;
    }
}
#pragma warning restore BL0006
