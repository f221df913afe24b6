/*
 * Collects one stock movement (type, reason, quantity, optional unit cost and comment) for a
 * product or product configuration and passes it to the caller's Save callback. Save returns null
 * on success, which closes the dialog with an Ok(true) result. Any other string is shown as an
 * error snackbar, and the dialog stays open. The reason always follows the selected type: choosing
 * a type resets it to that type's first reason.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public partial class StockMovementDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = default!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Parameter]
    [EditorRequired]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    [EditorRequired]
    public Guid ProductId { get; set; }

    [Parameter]
    public Guid? ProductConfigurationId { get; set; }

    [Parameter]
    public string? UnitCode { get; set; }

    [Parameter]
    [EditorRequired]
    public Func<StockMovementRequest, Task<string?>> Save { get; set; } = default!;

    /// <summary>
    /// Generated once per dialog instance, so every save attempt from this dialog sends the same
    /// id, including retries after an error.
    /// </summary>
    private readonly string _OperationId = Guid.NewGuid().ToString("N");

    private string _Type = "AJOUT";
    private string? _Reason;
    private decimal _Qty;
    private decimal? _UnitCost;
    private string? _Comment;
    private bool _Busy;

    protected override void OnInitialized()
    {
        // Le premier motif du type par défaut.
        _Reason = StockMovementReason.GetReasons(_Type).FirstOrDefault();
    }

    private void SelectType(string type)
    {
        _Type = type;
        // FirstOrDefault leaves the reason null when the type has no reasons.
        _Reason = StockMovementReason.GetReasons(type).FirstOrDefault();
        // A unit cost is kept only for "AJOUT". Any other type clears it, and switching back does
        // not restore it.
        if (type != "AJOUT")
            _UnitCost = null;
    }

    private async Task SaveAsync()
    {
        // Reset in the finally block, so it is cleared even if Save throws.
        _Busy = true;
        try
        {
            var request = new StockMovementRequest
            {
                OperationId = _OperationId,
                ProductId = ProductId,
                ProductConfigurationId = ProductConfigurationId,
                Qty = _Qty,
                UnitCostPriceTaxExcluding = _UnitCost,
                Type = _Type,
                Reason = _Reason,
                Comment = _Comment,
            };

            var errorMessage = await Save(request);
            if (errorMessage != null)
            {
                Snackbar.Add(errorMessage, Severity.Error);
                // Returning leaves the dialog open with its fields intact, so the user can correct
                // the input and save again.
                return;
            }

            MudDialog.Close(DialogResult.Ok(true));
        }
        finally
        {
            _Busy = false;
        }
    }

    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
