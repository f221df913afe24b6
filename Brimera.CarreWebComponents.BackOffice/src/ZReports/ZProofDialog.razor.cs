/*
 * Shows a dialog that gathers a quantity, a label and a total for a sales order and returns them
 * as a SalesOrderProofPdfRequest. AskAsync opens it with the order and earlier proofs and awaits
 * the result. OnInitialized seeds the inputs from SalesOrderProofRules, and Download closes the
 * dialog with the values entered.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

[Authorize]
public partial class ZProofDialog
{
    [CascadingParameter]
    IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter, EditorRequired]
    public SalesOrder Order { get; set; } = null!;

    [Parameter]
    public IReadOnlyList<SalesOrderProof> Proofs { get; set; } = Array.Empty<SalesOrderProof>();

    [Inject]
    IStringLocalizer<ZReportsText> L { get; set; } = null!;

    [Inject]
    EstablishmentCurrency Currency { get; set; } = null!;

    decimal Remaining => SalesOrderProofRules.GetRemainingValue(Order, Proofs);

    /// <summary>
    /// Divides the amount by the quantity, rounded to two decimals with midpoints away from zero,
    /// so 100 over 3 gives 33.33. A null amount counts as 0, and a quantity of zero or less gives 0
    /// rather than dividing by zero.
    /// </summary>
    decimal PerGuest => _Qty <= 0 ? 0m : Math.Round((_Amount ?? 0m) / _Qty, 2, MidpointRounding.AwayFromZero);

    string? Refusal => SalesOrderProofRules.GetRefusal(Order, Proofs, _Qty, _Name, _Amount ?? 0m, null);

    public static async Task<SalesOrderProofPdfRequest?> AskAsync(
        IDialogService dialogService,
        SalesOrder order,
        IReadOnlyList<SalesOrderProof> proofs)
    {
        DialogParameters<ZProofDialog> parameters = new DialogParameters<ZProofDialog>
        {
            { x => x.Order, order },
            { x => x.Proofs, proofs }
        };
        IDialogReference dialog = await dialogService.ShowAsync<ZProofDialog>(string.Empty, parameters, new DialogOptions
        {
            MaxWidth = MaxWidth.Large,
            CloseButton = true
        });
        DialogResult result = await dialog.Result;
        // A missing or cancelled result gives null, and so does data of any other type, through
        // the as cast.
        return result is null || result.Canceled ? null : result.Data as SalesOrderProofPdfRequest;
    }

    string _Name = "REPAS COMPLET";
    int _Qty;
    decimal? _Amount;

    protected override void OnInitialized()
    {
        _Qty = SalesOrderProofRules.GetDefaultQty(Order, Proofs);
        // The amount starts at Remaining, which is derived from the Order and Proofs parameters.
        _Amount = Remaining;
    }

    void Download()
    {
        // The label is trimmed before it is sent, and an empty amount is sent as 0.
        MudDialog.Close(DialogResult.Ok(new SalesOrderProofPdfRequest
        {
            SalesOrderId = Order.SalesOrderId,
            Qty = _Qty,
            Name = _Name.Trim(),
            TotalValue = _Amount ?? 0m
        }));
    }
}
