using Brimera.Objects;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Components.Pending;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Modale de saisie du nom d'une commande à l'écran tactile, avec le plan des tables en premier
/// quand il est proposé. Logique dans <see cref="SalesOrderNameInputOverlayViewModel"/>,
/// touches dans <see cref="S_Keys"/>. La dernière colonne porte la touche OK ou les types de vente.
/// </summary>
public partial class PadOrderNameModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Local key type: Value is what gets typed and Label is what is shown, as in " " shown as "⎵".
    /// Row and Column place the key in the five-by-five grid.
    /// </summary>
    private readonly record struct PadKey(string Value, string Label, int Row, int Column);

    /// <summary>
    /// Columns 2 to 4 only: column 1 holds the letters and column 5 holds OK or the sales types.
    /// </summary>
    private static readonly PadKey[] S_Keys =
    [
        new("BIS", "BIS", 1, 2), new("+", "+", 1, 3), new("-", "-", 1, 4),
        new("1", "1", 2, 2), new("2", "2", 2, 3), new("3", "3", 2, 4),
        new("4", "4", 3, 2), new("5", "5", 3, 3), new("6", "6", 3, 4),
        new("7", "7", 4, 2), new("8", "8", 4, 3), new("9", "9", 4, 4),
        new("'", "'", 5, 2), new("0", "0", 5, 3), new(" ", "⎵", 5, 4),
    ];

    [Inject] private PadConfigBlobService PadConfig { get; set; } = null!;
    [Inject] private PendingSalesOrdersViewModel Pending { get; set; } = null!;

    [Parameter, EditorRequired]
    public SalesOrderNameInputOverlayViewModel Vm { get; set; } = null!;

    private bool _IsPlan;

    /// <summary>
    /// Rebuilt on each read, so the letter keys follow the view-model; an empty slot renders as a
    /// disabled key.
    /// </summary>
    private string[] Letters => [Vm.Letter1, Vm.Letter2, Vm.Letter3, Vm.Letter4, Vm.Letter5];
    private SalesType[] SalesTypes => [Vm.SalesType1, Vm.SalesType2, Vm.SalesType3, Vm.SalesType4, Vm.SalesType5];

    protected override void OnInitialized()
    {
        // The plan opens first only when the view-model asks for it and the plan is offered; it is
        // read once here, so later changes do not reopen it.
        _IsPlan = Vm.IsMapFirst && PadTablePlan.IsOffered(Pending, PadConfig);
        Vm.PropertyChanged += OnViewModelChanged;
    }

    private void PickTable(Brimera.Objects.SalesLocationItem table)
    {
        // The table name becomes the order name and is confirmed at once, with no further keypad
        // step.
        Vm.Expression = table.Name;
        Vm.OkCommand.Execute(null);
    }

    private void OnViewModelChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnViewModelChanged;
    }
}
