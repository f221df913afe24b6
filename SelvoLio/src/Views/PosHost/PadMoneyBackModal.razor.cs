using SelvoLio.ViewModels;
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

// Rendu de monnaie a la caisse pad : le montant a rendre est l'element central.
// La facon dont il est rendu vient du view model et de ses MoneyBackOptions ; on change l'habillage, pas la regle metier.
public partial class PadMoneyBackModal : ComponentBase, IDisposable
{
    [Parameter, EditorRequired] public SalesOrderPaymentMoneyBackOverlayViewModel Vm { get; set; } = null!;

    // Validation explicite de l'operateur : on arrete le decompte pour ne pas re-valider par-dessus.
    private void Validate()
    {
        // Stopping first keeps the countdown's OnElapsed from running ValidateCommand a second
        // time after the operator's choice.
        _Countdown?.Stop();
        Vm.ValidateCommand.Execute(null);
    }

    // TICKET : imprime le recu puis valide la vente.
    private void PrintReceipt()
    {
        // Same order as Validate: the countdown must not validate while the receipt is printing.
        _Countdown?.Stop();
        Vm.PrintReceiptCommand.Execute(null);
    }

    // Decompte de validation automatique, uniquement si Options.AutoValidateSeconds > 0.
    private PadAutoValidateCountdown? _Countdown;

    protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;
    /// <summary>
    /// InvokeAsync is needed because property changes may come from a non-UI thread.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => _ = InvokeAsync(StateHasChanged);
    public void Dispose() => Vm.PropertyChanged -= OnChanged;
}
