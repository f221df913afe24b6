/*
 * A MudBlazor dialog that cancels the settlement of one invoice payment. ShowAsync opens it for a
 * bill and a payment, waits for it to close and returns true only when it closed with Ok(true). On
 * init the component loads the user login. The user picks a reason from
 * CustomerAccountRules.CancelSettlementReasons, and the confirm button sends the payment id,
 * reason, login and POS machine name to the customer account API. Success shows a snackbar and
 * closes the dialog; failure stores text in _Error, which renders as an alert at the top. _Busy
 * disables the inputs while the call runs.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.BackOffice.Accounts.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounts;

[Authorize]
public class CancelSettlementDialog : ComponentBase {
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Parameter, EditorRequired]
    public BillDocument Document { get; set; } = new BillDocument();

    [Parameter, EditorRequired]
    public InvoicePayment Payment { get; set; } = new InvoicePayment();

    [Inject]
    private ILogger<CancelSettlementDialog> Logger { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IPosContext PosContext { get; set; } = null!;

    [Inject]
    private IBackOfficeRole Role { get; set; } = null!;

    [Inject]
    private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AccountsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Starts null and is set only by the select's ValueChanged; CanConfirm treats null like blank,
    /// so confirm stays disabled until a reason is picked.
    /// </summary>
    private string _Reason = null!;
    /// <summary>
    /// Filled in OnInitializedAsync; while it is blank, an info alert asks for a user and
    /// confirmation is blocked.
    /// </summary>
    private string _UserLogin = null!;
    /// <summary>
    /// Null hides the error alert; it is cleared at the start of each attempt and set from the API
    /// error or the exception message.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Blocks a second submission and disables the select and both buttons during the API call.
    /// </summary>
    private bool _Busy;

    /// <summary>
    /// All four conditions must hold: non-blank login and reason, a document that is not archived,
    /// and a non-empty payment id.
    /// </summary>
    private bool CanConfirm =>
        !string.IsNullOrWhiteSpace(_UserLogin) && !string.IsNullOrWhiteSpace(_Reason) &&
        !Document.IsArchived &&
        Payment.SalesOrderPaymentId != Guid.Empty;

    public static async Task<bool> ShowAsync(IDialogService dialogService, BillDocument document, InvoicePayment payment) {
        // The first await yields the dialog reference and the second awaits its Result, which
        // completes when the dialog closes; the title is empty here because TitleContent renders
        // it, and Escape and backdrop clicks are turned off.
        DialogResult? result = await (await dialogService.ShowAsync<CancelSettlementDialog>(
            string.Empty,
            new DialogParameters<CancelSettlementDialog> {
                { x => x.Document, document },
                { x => x.Payment, payment }
            },
            new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, CloseOnEscapeKey = false, BackdropClick = false })).Result;
        // The Cancel button produces a cancelled result, so it returns false; only
        // Close(DialogResult.Ok(true)) returns true.
        return result is not null && !result.Canceled && result.Data is true;
    }

    /// <summary>
    /// Blazor renders before this await completes, so the first render shows the login-required
    /// alert and a disabled confirm button.
    /// </summary>
    protected override async Task OnInitializedAsync() => _UserLogin = await Role.GetUserLoginAsync();

    /// <summary>
    /// Day/month/year date, a middle dot, then the payment type label.
    /// </summary>
    private string PaymentLabel() => $"{Payment.PaymentDate:dd/MM/yyyy} · {PaymentType.GetPaymentTypeLabel(Payment.PaymentType)}";

    private async Task CancelSettlementAsync() {
        // Repeats the confirm button's Disabled conditions, so a click that arrives after a stale
        // render cannot send the request twice or without the required data.
        if (_Busy || !CanConfirm)
            return;
        _Busy = true;
        _Error = null;
        try {
            ApiResult<CustomerTransactionResult?> result = await CustomerAccountApi.CancelInvoiceSettlementApiAsync(new CancelInvoiceSettlementRequest {
                SalesOrderPaymentId = Payment.SalesOrderPaymentId,
                Reason = _Reason,
                UserLogin = _UserLogin,
                PosMachineName = PosContext.ServerMachineName
            });
            // A successful result with null Data is not treated as success and falls through to
            // the error text.
            if (result is not null && result.IsSuccess && result.Data is not null) {
                Snackbar.Add(L!["SettlementCancelled"], Severity.Success);
                // Ok(true) is the exact value ShowAsync tests for.
                MudDialog?.Close(DialogResult.Ok(true));
                return;
            }
            _Error = L.ApiErrorText(result.ErrorMessage);
        } catch (Exception ex) {
            // The exception is logged and shown rather than rethrown, so the dialog stays open for
            // a retry.
            Logger.LogError(ex, "Annulation du règlement de la facture impossible.");
            _Error = L.ApiErrorText(ex.Message);
        } finally {
            // Runs on every path, including the return after Close, so the controls are
            // re-enabled.
            _Busy = false;
        }
    }

    /// <summary>
    /// Sequence numbers are constants tied to each call site, and Blazor's diff uses them; keep
    /// them fixed and increasing when adding components.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddComponentParameter(2, "TitleContent", (RenderFragment)(title => {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddComponentParameter(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["CancelSettlementTitle"].Value)));
            title.CloseComponent();
        }));
        builder.AddComponentParameter(7, "DialogContent", (RenderFragment)(content => {
            if (_Error != null) {
                content.OpenComponent<MudAlert>(8);
                content.AddComponentParameter(9, "Severity", Severity.Error);
                content.AddComponentParameter(10, "Dense", true);
                content.AddComponentParameter(11, "Class", "mb-2");
                content.AddComponentParameter(12, "ChildContent", (RenderFragment)(alert => alert.AddContent(13, _Error)));
                content.CloseComponent();
            }
            if (string.IsNullOrWhiteSpace(_UserLogin)) {
                content.OpenComponent<MudAlert>(14);
                content.AddComponentParameter(15, "Severity", Severity.Info);
                content.AddComponentParameter(16, "Dense", true);
                content.AddComponentParameter(17, "Class", "mb-2");
                content.AddComponentParameter(18, "ChildContent", (RenderFragment)(alert => alert.AddContent(19, L["UserRequired"].Value)));
                content.CloseComponent();
            }

            content.OpenComponent<MudText>(20);
            content.AddComponentParameter(21, "Typo", Typo.body2);
            content.AddComponentParameter(22, "Class", "mb-3");
            content.AddComponentParameter(23, "ChildContent", (RenderFragment)(text =>
                text.AddContent(24, L["CancelSettlementConfirm", PaymentLabel(), Currency.Format(Payment.AmountTtc), Document.BillNumber].Value)));
            content.CloseComponent();

            content.OpenComponent<MudSelect<string>>(25);
            content.AddComponentParameter(26, "Label", L["CancelSettlementReason"].Value);
            content.AddComponentParameter(27, "Variant", Variant.Outlined);
            content.AddComponentParameter(28, "Dense", true);
            content.AddComponentParameter(29, "Disabled", _Busy);
            content.AddComponentParameter(30, "Value", _Reason);
            // Together with Value this forms a two-way binding; the callback is created on this
            // component, so it re-renders and CanConfirm is re-evaluated.
            content.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => _Reason = value));
            content.AddComponentParameter(32, "ChildContent", (RenderFragment)(items => {
                // Each item's value and text are the same string, so the reason sent is exactly
                // the one shown.
                foreach (string reason in CustomerAccountRules.CancelSettlementReasons) {
                    items.OpenComponent<MudSelectItem<string>>(33);
                    items.AddComponentParameter(34, "Value", reason);
                    items.AddComponentParameter(35, "ChildContent", (RenderFragment)(item => item.AddContent(36, reason)));
                    items.CloseComponent();
                }
            }));
            content.CloseComponent();
        }));
        builder.AddComponentParameter(37, "DialogActions", (RenderFragment)(actions => {
            actions.OpenComponent<MudButton>(38);
            actions.AddComponentParameter(39, "Variant", Variant.Outlined);
            actions.AddComponentParameter(40, "Disabled", _Busy);
            // Cancel closes with a cancelled result, so ShowAsync returns false.
            actions.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog?.Cancel()));
            actions.AddComponentParameter(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, L["Cancel"].Value)));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(44);
            actions.AddComponentParameter(45, "Variant", Variant.Filled);
            actions.AddComponentParameter(46, "Color", Color.Error);
            // Same conditions as the guard in CancelSettlementAsync, which checks them again.
            actions.AddComponentParameter(47, "Disabled", _Busy || !CanConfirm);
            actions.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelSettlementAsync));
            actions.AddComponentParameter(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, L["CancelSettlement"].Value)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
