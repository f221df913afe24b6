/*
 * Collects a supplier name and an optional note for a new supplier order, passes them to the
 * caller's Save callback and closes the dialog with the new order's id once Save reports no error.
 * The id is created once per dialog instance, so a retry after a reported error sends the same id
 * again. When Save returns an error, it is shown as a snackbar and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public partial class SupplierOrderNewDialog : ComponentBase
{
    // Id of the new order, minted here and returned when the dialog closes.
    private readonly Guid _SalesOrderId = Guid.NewGuid();

    // TRUE when this dialog is creating a reception (not an order) — changes the title only.
    [Parameter]
    public bool IsReceipt { get; set; }

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    // Known supplier names to choose from.
    [Parameter]
    public IReadOnlyList<string> Suppliers { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Returns null on success; any other value is an error message shown to the user.
    /// </summary>
    [Parameter, EditorRequired]
    public Func<SupplierNewOrderRequest, Task<string?>> Save { get; set; } = null!;

    private string? _Supplier;
    private string? _Information;
    private bool _Busy;

    private async Task SaveAsync()
    {
        _Busy = true;
        try
        {
            // The note is trimmed, and a null note stays null. The supplier name is sent as
            // entered and may be null.
            var error = await Save(new SupplierNewOrderRequest
            {
                SalesOrderId = _SalesOrderId,
                SupplierName = _Supplier,
                Information = _Information?.Trim()
            });

            if (error != null)
            {
                Snackbar.Add(error, Severity.Error);
                return;
            }

            // The dialog result carries the order id. If there is no cascaded dialog instance,
            // nothing is closed.
            MudDialog?.Close(DialogResult.Ok(_SalesOrderId));
        }
        finally
        {
            // Runs even when Save throws, so the busy flag never stays set.
            _Busy = false;
        }
    }
}
