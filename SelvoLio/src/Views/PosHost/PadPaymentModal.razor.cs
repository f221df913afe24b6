/*
 * Renders the till's payment screen from its view model: a keypad and the cash type followed by up
 * to twenty configured payment types. The component subscribes to the view model's property
 * changes and to its grouped payments collection. Either event triggers a rerender through
 * InvokeAsync. Dispose removes both handlers from the same Vm.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Theming;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// The till's payment screen over PosPaymentOverlayViewModel: cash first, then the configured types of slots 1 to 20
/// (ReInit fills them in list order; an empty slot is skipped).
/// </summary>
public partial class PadPaymentModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Keypad keys in display order, ending with 0 and the comma.
    /// </summary>
    private static readonly string[] S_Digits = { "7", "8", "9", "4", "5", "6", "1", "2", "3", "0", "," };

    [Parameter, EditorRequired] public PosPaymentOverlayViewModel Vm { get; set; } = null!;

    /// <summary>
    /// A new array is built on each read, and empty slots are dropped. For example, with only slots
    /// 1 and 3 set, the result is cash, type 1, type 3.
    /// </summary>
    private IEnumerable<PaymentType> PaymentTypes => new[]
    {
        Vm.ESPPaymentType, Vm.PaymentType1, Vm.PaymentType2, Vm.PaymentType3, Vm.PaymentType4, Vm.PaymentType5,
        Vm.PaymentType6, Vm.PaymentType7, Vm.PaymentType8, Vm.PaymentType9, Vm.PaymentType10, Vm.PaymentType11,
        Vm.PaymentType12, Vm.PaymentType13, Vm.PaymentType14, Vm.PaymentType15, Vm.PaymentType16, Vm.PaymentType17,
        Vm.PaymentType18, Vm.PaymentType19, Vm.PaymentType20,
    }.Where(type => type != null);

    /// <summary>
    /// Returns null, keeping the default look, when the back colour does not resolve. Text falls
    /// back to white when the fore colour does not resolve.
    /// </summary>
    private static string? TypeStyle(PaymentType type) =>
        PadStyle.Color(type.BackColor) is { } back ? $"background:{back};color:{PadStyle.Color(type.ForeColor) ?? "#ffffff"};" : null;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        Vm.ValueGroupedSalesOrderPayments.CollectionChanged += OnPaymentsChanged;
    }

    /// <summary>Property changes may come from a non-UI thread.</summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => _ = InvokeAsync(StateHasChanged);

    /// <summary>
    /// Marshals a rerender onto the renderer's context, like OnChanged.
    /// </summary>
    private void OnPaymentsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => _ = InvokeAsync(StateHasChanged);

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        Vm.ValueGroupedSalesOrderPayments.CollectionChanged -= OnPaymentsChanged;
    }
}
