/*
 * A Blazor dialog for replacing the payment methods of an already-settled sale from the Z report.
 * On load it fetches the order and all its payments by receipt number, together with the payment
 * types. Until saving, edits stay local: ids of existing payments to cancel, and new fixed
 * payments to add. Rows group the kept and added payments by type and value, and the buttons add
 * or remove one payment of the selected row. Saving sends both lists with the user login and the
 * machine name, and closes the dialog with true on success.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

// dialogue de correction des moyens de paiement d'un ticket déjà encaissé, depuis le rapport Z.
// il faut parvenir au total dû du ticket.
[Authorize]
public partial class ZPaymentCorrectionDialog : ComponentBase
{
    [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; } = null!;

    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private IBackOfficeRole Role { get; set; } = null!;
    [Inject] private ConfigApiService ConfigApi { get; set; } = null!;
    [Inject] private SalesOrderApiService SalesOrderApi { get; set; } = null!;
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    [Parameter][EditorRequired] public SalesOrder SalesOrder { get; set; } = null!;

    // ouvre la correction du ticket. true une fois le paiement remplacé
    // (Null → annulation → false).
    public static async Task<bool> ShowAsync(IDialogService dialogService, SalesOrder salesOrder)
    {
        DialogParameters<ZPaymentCorrectionDialog> param = new() { { x => x.SalesOrder, salesOrder } };
        // The outer await opens the dialog and returns its reference, and the inner one waits for
        // it to close; the escape key and backdrop clicks do not close it.
        DialogResult? result = await (await dialogService.ShowAsync<ZPaymentCorrectionDialog>(string.Empty, param, new DialogOptions
        { MaxWidth = MaxWidth.ExtraLarge, FullWidth = true, CloseOnEscapeKey = false, BackdropClick = false })).Result;
        // Only an uncancelled result whose data is boolean true counts; any other data gives
        // false.
        return result is { Canceled: false, Data: true };
    }

    /// <summary>
    /// _All keeps every payment, including cancelled ones, for the rule checks, while _Payments
    /// holds only the uncancelled ones that can be edited.
    /// </summary>
    private SalesOrder? _Order;
    private List<SalesOrderPayment> _All = new();
    private List<SalesOrderPayment> _Payments = new();
    private PaymentType[] _Modes = Array.Empty<PaymentType>();
    private bool _Loading = true;
    private string? _Error;

    /// <summary>
    /// A set, so cancelling the same payment id twice changes nothing, whereas _Added accepts
    /// repeated identical entries.
    /// </summary>
    private readonly HashSet<Guid> _Cancelled = new();
    private readonly List<FixedPayment> _Added = new();
    private Row? _Selected;
    private decimal? _Amount;
    private bool _Saving;
    private string? _SaveError;

    private IEnumerable<SalesOrderPayment> Kept => _Payments.Where(payment => !_Cancelled.Contains(payment.SalesOrderPaymentId));

    /// <summary>
    /// Example: kept payments of 20 and 30 plus an added 10 give 60, so a total due of 75 leaves
    /// Remaining at 15.
    /// </summary>
    private decimal Received => Kept.Sum(payment => payment.TotalValue) + _Added.Sum(payment => payment.Value);

    /// <summary>
    /// Before loading finishes, it falls back to the total due of the parameter.
    /// </summary>
    private decimal Remaining => (_Order?.TotalDue ?? SalesOrder.TotalDue) - Received;

    // le montant saisi, sinon tout ce qui manque au total dû.
    private decimal AmountToAdd => _Amount is { } amount && amount != 0 ? amount : Math.Max(Remaining, 0);

    /// <summary>
    /// Example: two kept payments of type A worth 10 with tips 1 and 0, plus one added A of 10,
    /// form a single row (A, 10, count 3, tip 1, excess 0); added payments contribute no tip or
    /// excess.
    /// </summary>
    private List<Row> Rows => Kept.Select(payment => (payment.Type, Value: payment.TotalValue, tip: payment.TipValue ?? 0, excess: payment.FinalExcessValue ?? 0))
        .Concat(_Added.Select(payment => (payment.Type, payment.Value, tip: 0m, excess: 0m)))
        .GroupBy(payment => (payment.Type, payment.Value))
        .Select(group => new Row(group.Key.Type, group.Key.Value, group.Count(), group.Sum(payment => payment.tip), group.Sum(payment => payment.excess)))
        .ToList();

    /// <summary>
    /// Recomputed on every read from the current edits; a non-null value blocks SaveAsync.
    /// </summary>
    private string? Refusal => FixPaymentRules.GetRequestRefusal(_All, BuildRequest());

    private bool Started => _Cancelled.Count > 0 || _Added.Count > 0;

    protected override async Task OnInitializedAsync()
    {
        if (string.IsNullOrWhiteSpace(SalesOrder.ReceiptNumber))  // sans numéro il n'y a rien à corriger qui tiendrait
        {
            _Error = L["TicketNoReceipt"]; _Loading = false; return;
        }
        // Both calls start before either is awaited, so they run concurrently.
        Task<ApiResult<SalesOrderObjectData>> dataTask = SalesOrderApi.GetSalesOrderObjectDataAsync(new SalesOrderObjectDataRequest { ReceiptNumber = SalesOrder.ReceiptNumber });
        Task<ApiResult<ConfigObject>> configTask = ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = ETransferConfigDataFlag.PaymentTypesFlag });
        ApiResult<SalesOrderObjectData> data = await dataTask;
        ApiResult<ConfigObject> config = await configTask;
        // The message is taken first from the server's returned data, then from the API error,
        // then the generic load failure.
        if (data.IsSuccess != true || data.Data is not { Found: true }) { _Error = L["Error", (data.Data is { } found ? ApiMessages.ForDisplay(found.ErrorMessage) : null) ?? Reason(data.ErrorMessage) ?? L["LoadFailed"]]; }
        else if (config.IsSuccess != true || config.Data is null) { _Error = L["Error", Reason(config.ErrorMessage) ?? L["LoadFailed"]]; }
        else
        {
            _Order = data.Data.SalesOrder ?? SalesOrder;
            _All = data.Data.Payments ?? new List<SalesOrderPayment>();
            // Even after a successful load, _Error is set when the rules refuse the order or it is
            // a negative cancellation.
            _Error = FixPaymentRules.GetRefusal(_Order, _All) ?? (FixPaymentRules.IsNegativeCancellation(_Order) ? L["FixPaymentNegative"].Value : null);
            _Payments = _All.Where(payment => !payment.IsCancelled).ToList();
            // Inactive types and the three listed codes cannot be offered as new payments.
            _Modes = (config.Data.PaymentTypes ?? Array.Empty<PaymentType>()).Where(mode => mode.IsActive && mode.Type is not ("CL" or "AVOIR" or "CARTE KDO")).OrderBy(mode => mode.Index).ToArray();
            _Selected = Rows.FirstOrDefault();
        }
        _Loading = false;
    }

    /// <summary>
    /// Matches on type and value only, because Count changes with every edit.
    /// </summary>
    private static bool Same(Row row, Row? other) => other is not null && row.Type == other.Type && row.Value == other.Value;

    private void AddOne()
    {
        if (_Selected is not { } row) return;
        _Added.Add(new FixedPayment { Type = row.Type, Value = row.Value });
        Changed(row);
    }

    private void RemoveOne()
    {
        if (_Selected is not { } row) return;
        // Undoes the most recent added payment of the row before cancelling an existing one.
        // Example: a row with one kept and one added payment loses the added one first.
        if (_Added.LastOrDefault(payment => payment.Type == row.Type && payment.Value == row.Value) is { } added)
            _Added.Remove(added);
        else if (Kept.FirstOrDefault(payment => payment.Type == row.Type && payment.TotalValue == row.Value) is { } existing)
            _Cancelled.Add(existing.SalesOrderPaymentId);
        Changed(row);
    }

    private void AddMode(string type)
    {
        decimal amount = AmountToAdd;
        // A typed nonzero amount is used as entered; otherwise the positive remainder is used, and
        // nothing is added when that is zero.
        if (amount == 0) return;
        _Added.Add(new FixedPayment { Type = type, Value = amount });
        // Clearing the typed amount lets the next mode fall back to the remainder.
        _Amount = null;
        Changed(new Row(type, amount, 0, 0, 0));
    }

    private void Changed(Row row)
    {
        _SaveError = null;
        // la ligne touchée prime quand elle existe encore, sinon la première de la liste
        _Selected = Rows.FirstOrDefault(candidate => Same(candidate, row)) ?? Rows.FirstOrDefault();
    }

    /// <summary>
    /// Rebuilt on each call from the current edits, so Refusal always checks the live state.
    /// </summary>
    private FixSalesOrderPaymentsRequest BuildRequest() => new()
    {
        SalesOrderId = SalesOrder.SalesOrderId,
        CancelledPaymentIds = _Cancelled.ToArray(),
        AddedPayments = _Added.ToArray(),
    };

    private async Task SaveAsync()
    {
        if (Refusal is not null) return;
        _Saving = true; _SaveError = null;
        FixSalesOrderPaymentsRequest request = BuildRequest();
        // The login and machine name are attached only here, not in the request that Refusal
        // checks.
        request.UserLogin = await Role.GetUserLoginAsync();
        request.PosMachineName = PosContext.ServerMachineName;

        ApiResult<SalesOrder> result = await SalesOrderApi.FixSalesOrderPaymentsAsync(request);
        _Saving = false;
        // Ok(true) is the exact result that ShowAsync treats as success; on failure the dialog
        // stays open and shows the reason.
        if (result.IsSuccess) MudDialog!.Close(DialogResult.Ok(true));
        else _SaveError = Reason(result.ErrorMessage) ?? L["FixPaymentFailed"];
    }

    // le refus structuré (409) arrive tel quel ; sinon le message est mis en forme pour l'affichage.
    private static string? Reason(string? error) => ApiResponseStatusCodes.GetReason(error, "409") ?? ApiMessages.ForDisplay(error);
    /// <summary>
    /// Count is the number of payments in the group, and Tip and Excess are summed from kept
    /// payments only.
    /// </summary>
    private sealed record Row(string Type, decimal Value, int Count, decimal Tip, decimal Excess);
}
