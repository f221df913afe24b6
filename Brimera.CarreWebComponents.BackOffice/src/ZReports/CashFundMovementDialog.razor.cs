/*
 * A MudBlazor dialog that records a cash fund movement, which is a withdrawal when Type is
 * "PRELEVEMENT" and a contribution otherwise. OnInitialized builds one entry line per value type
 * in Totals and has CashFundGestures seed each line with guides from that total and CashDefault.
 * Refusal asks CashFundGestures.CheckMovement for a blocking reason, and Save closes the dialog
 * with a CashFundMovementRequest only when there is none. AskAsync opens the dialog and returns
 * that request, or null if the user cancels.
 */
using Brimera.Blazor.Core.Controls;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

#pragma warning disable CA1515
[Authorize]
public partial class CashFundMovementDialog : ComponentBase
{
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Any value other than "PRELEVEMENT", including different casing, is treated as a contribution
    /// by IsWithdrawal.
    /// </summary>
    [Parameter, EditorRequired] public string Type { get; set; } = "PRELEVEMENT";
    [Parameter, EditorRequired] public CashFund Fund { get; set; } = null!;
    [Parameter, EditorRequired] public IReadOnlyList<CashFundTotal> Totals { get; set; } = Array.Empty<CashFundTotal>();
    [Parameter] public decimal CashDefault { get; set; }

    /// <summary>
    /// Built once in OnInitialized with one line per Totals entry, in the same order; an empty
    /// Totals gives no lines.
    /// </summary>
    private List<CashFundItemTransactionItem> _Lines = new();
    private string? _Category;
    private bool IsWithdrawal => Type == "PRELEVEMENT";
    private bool IsSingle => _Lines.Count == 1;

    protected override void OnInitialized()
    {
        _Lines = Totals.Select(total =>
        {
            CashFundItemTransactionItem line = new() { ValueType = total.ValueType };
            if (IsWithdrawal)
            {
                CashFundGestures.SetWithdrawalGuides(line, total.TotalValue, CashDefault);
            }
            else
            {
                CashFundGestures.SetContributionGuides(line, total.TotalValue, CashDefault);
            }
            return line;
        }).ToList();
    }

    /// <summary>
    /// A category is passed only for a withdrawal with exactly one line, so a chosen category is
    /// ignored otherwise. The check reruns on every read.
    /// </summary>
    private string? Refusal => CashFundGestures.CheckMovement(Fund, Type, IsWithdrawal && IsSingle ? _Category : null, _Lines);

    private void Save()
    {
        // Checked again here so the dialog cannot close with data that CheckMovement rejects.
        if (Refusal is not null)
        {
            return;
        }
        // Blank comments are sent as null, and other comments are trimmed.
        MudDialog.Close(DialogResult.Ok(new CashFundMovementRequest
        {
            CashDrawerCode = Fund.CashDrawerCode,
            Category = IsWithdrawal && IsSingle ? _Category : null,
            Items = _Lines.Select(line => new CashFundMovementItem
            {
                ValueType = line.ValueType,
                Value = line.Value,
                Comment = string.IsNullOrWhiteSpace(line.Comment) ? null : line.Comment.Trim(),
            }).ToList(),
        }));
    }

    private async Task CancelAsync()
    {
        // Confirmation is asked only once something was entered. For example, if every value is 0,
        // no comment is set and no category is chosen, the dialog closes at once.
        if (_Lines.Any(line => line.Value != 0 || !string.IsNullOrWhiteSpace(line.Comment)) || _Category is not null)
        {
            bool? ok = await DialogService.ShowMessageBoxAsync(L["Confirm"], L["CashFundAbandon"], yesText: L["Yes"], noText: L["No"]);
            // A dismissed message box gives null, so only an explicit Yes abandons the entry.
            if (ok != true)
            {
                return;
            }
        }
        MudDialog.Cancel();
    }

    public static async Task<CashFundMovementRequest?> AskAsync(IDialogService dialogService, CashFund fund, string type,
        IReadOnlyList<CashFundTotal> totals, decimal cashDefault)
    {
        // Escape and backdrop clicks are disabled, so leaving the dialog goes through Save or
        // CancelAsync's confirmation.
        IDialogReference dialog = await dialogService.ShowAsync<CashFundMovementDialog>(string.Empty,
            new DialogParameters<CashFundMovementDialog>
            {
                { x => x.Fund, fund },
                { x => x.Type, type },
                { x => x.Totals, totals },
                { x => x.CashDefault, cashDefault },
            },
            new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, CloseOnEscapeKey = false, BackdropClick = false });
        DialogResult? result = await dialog.Result;
        // Null results from a cancel, a missing result, or Data that is not a
        // CashFundMovementRequest.
        return result?.Canceled == false ? result.Data as CashFundMovementRequest : null;
    }
}
#pragma warning restore CA1515
