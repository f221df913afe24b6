/*
 * A Blazor dialog that shows one bill, together with the actions available on it. On first render
 * it loads the bill's content from the customer-account API. Only if that load succeeds does it
 * read the payments recorded against the bill. Every action handler shares the _Busy flag, so at
 * most one action runs at a time. Actions that change data await OnChanged and then close the
 * dialog; the other actions report their outcome in _Notice or _ActionError and leave the dialog
 * open.
 */
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Accounts;
using Brimera.CarreWebComponents.BackOffice.ZReports;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Bills;

/// <summary>
/// Touches d'une <see cref="BillDocument"/> dans l'explorateur : lecture du
/// contenu, téléchargement PDF, envoi du PDF par courriel, et — état encaissé —
/// encaissement différé ou annulation du règlement (contre-passation).
/// </summary>
[Authorize]
public partial class BillDocumentDialog : ComponentBase
{
    [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }
    [Inject] private ILogger<BillDocumentDialog> Logger { get; set; } = null!;
    [Inject] private IPosContext PosContext { get; set; } = null!;
    [Inject] private IBackOfficeRole Role { get; set; } = null!;
    [Inject] private BillGroupApiService BillGroupApi { get; set; } = null!;

    [Parameter, EditorRequired] public BillDocument Document { get; set; } = new();

    /// <summary>Relance par courriel proposée.</summary>
    [Parameter] public bool CanRemind { get; set; }
    [Parameter] public string? Email { get; set; }
    [Parameter] public Func<Task>? OnChanged { get; set; }
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IFileDelivery FileDelivery { get; set; } = null!;
    [Inject] private SalesOrderApiService SalesOrderApi { get; set; } = null!;
    [Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;
    [Inject] private IStringLocalizer<BillsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Null until the content call succeeds; a failed load puts its message in _Error instead.
    /// </summary>
    private BillContent? _Content;
    /// <summary>
    /// Starts true and is cleared in OnInitializedAsync's finally block, whether the load succeeds
    /// or fails.
    /// </summary>
    private bool _Loading = true;
    private bool _Busy;
    /// <summary>
    /// _Error holds the initial load failure, while _ActionError holds the failure of a later
    /// action, so the two are reported separately.
    /// </summary>
    private string? _Error;
    private string? _ActionError;
    private string? _Notice;
    private bool _CanManage;
    private string? _UserLogin;
    /// <summary>
    /// Starts as an empty array, so callers never test for null. It stays empty when nothing was
    /// paid, when there is no customer, when the bill is archived, or when the read fails.
    /// </summary>
    private InvoicePayment[] _Payments = Array.Empty<InvoicePayment>();

    /// <summary>Ouvre le dialogue d'une facture.</summary>
    public static async Task ShowAsync(
        IDialogService dialogService,
        BillDocument document,
        bool canRemind,
        Func<Task>? onRemind = null,
        string? email = null,
        Func<Task>? onChanged = null)
    {
        // The reminder is offered only when an onRemind handler is also supplied. Passing
        // canRemind true without a handler yields CanRemind false.
        var parameters = new DialogParameters<BillDocumentDialog>
        {
            { x => x.Document, document },
            { x => x.CanRemind, canRemind && onRemind != null },
            { x => x.Email, email },
            { x => x.OnChanged, onChanged }
        };
        var options = new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraExtraLarge,
            FullWidth = true,
            CloseButton = true,
            CloseOnEscapeKey = true
        };

        var dialog = await dialogService.ShowAsync<BillDocumentDialog>(string.Empty, parameters, options);
        var result = await dialog.Result;
        // Only a non-cancelled close whose data is the boolean true runs onRemind. Any other
        // result, including a plain close, skips the reminder.
        if (result is { Canceled: false, Data: true } && onRemind != null)
        {
            await onRemind();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        _UserLogin = await Role.GetUserLoginAsync();
        bool manager = await Role.ReachesAsync("Manager");
        // Computed once at initialization: the Manager role, a non-blank login and a non-archived
        // document are all required.
        _CanManage = manager && !string.IsNullOrWhiteSpace(_UserLogin) && !Document.IsArchived;

        try
        {
            // IsMonthly is true only for the Grouping kind. The archive year and month are passed
            // through so the server can find the bill's archived content.
            var contentResult = await CustomerAccountApi.GetBillContentApiAsync(new BillContentRequest
            {
                SalesOrderId = Document.SalesOrderId,
                ArchiveYear = Document.ArchiveYear,
                ArchiveMonth = Document.ArchiveMonth,
                CustomerId = Document.CustomerId,
                IsMonthly = Document.Kind == EBillDocumentKind.Grouping
            });
            if (contentResult is { IsSuccess: true, Data: { } content })
            {
                _Content = content;
                // Payments are read only after the content has loaded successfully.
                await LoadPaymentsAsync();
            }
            else
            {
                _Error = L.ApiErrorText(contentResult.ErrorMessage);
            }
        }
        finally
        {
            _Loading = false;
        }
    }

    /// <summary>
    /// For example, the Overdue state looks up the key "StateOverdue". InMonthlyInvoice falls back
    /// from the monthly invoice number to the group, then to an empty string.
    /// </summary>
    internal static string StateLabel(IStringLocalizer<BillsText> localizer, BillDocument document) =>
        document.State switch
        {
            EBillDocumentState.None => string.Empty,
            EBillDocumentState.InMonthlyInvoice => localizer["InMonthlyInvoice", document.MonthlyInvoiceNumber ?? document.MonthlyInvoiceGroup ?? string.Empty],
            _ => localizer[$"State{document.State}"]
        };

    /// <summary>
    /// Only Overdue and Cancelled get a colour; every other state uses Default.
    /// </summary>
    internal static Color StateColor(EBillDocumentState state) => state switch
    {
        EBillDocumentState.Overdue => Color.Warning,
        EBillDocumentState.Cancelled => Color.Error,
        _ => Color.Default
    };

    /// <summary>
    /// Only spaces are replaced, so a bill number "F 12" gives "F_12.pdf".
    /// </summary>
    private string FileName => Document.BillNumber.Replace(' ', '_') + ".pdf";

    private async Task DownloadAsync()
    {
        if (_Busy) return;
        _Busy = true;
        _ActionError = null;
        _Notice = null;

        try
        {
            var pdfResult = await CustomerAccountApi.GetBillPdfApiAsync(Document.SalesOrderId, _UserLogin, PosContext.MachineName, Document.ArchiveYear, Document.ArchiveMonth);
            // A successful call that returns zero bytes is treated as a failure.
            if (pdfResult is { IsSuccess: true, Data: { } bytes } && bytes.Length > 0)
            {
                await FileDelivery.DeliverAsync(FileName, bytes, "application/pdf");
            }
            else
            {
                _ActionError = L.ApiErrorText(pdfResult.ErrorMessage);
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task SendAsync()
    {
        if (_Busy) return;
        _Busy = true;

        try
        {
            // A delegate is passed, so the PDF is fetched by the mail dialog rather than in
            // advance. This action does not clear _Notice or _ActionError.
            await MailAttachmentDialog.ShowAsync(
                DialogService,
                () => CustomerAccountApi.GetBillPdfApiAsync(Document.SalesOrderId, _UserLogin, PosContext.MachineName, Document.ArchiveYear, Document.ArchiveMonth),
                L["SendTitle", Document.BillNumber],
                L["MailSubject", Document.BillNumber],
                L["MailBody", Document.BillNumber],
                FileName,
                recipients: Email);
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task CashInAsync()
    {
        // The cash-in rule is checked again here, even if the button was already hidden, in case
        // the document changed while the dialog was open.
        if (_Busy || !BillListFilter.CanCashIn(Document)) return;
        _Busy = true;

        try
        {
            if (await InvoiceCashInDialog.ShowAsync(DialogService, Document))
            {
                _Notice = L["CashInSaved"];
                if (OnChanged != null) await OnChanged();
                MudDialog?.Close();
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task EditInformationAsync()
    {
        if (_Busy) return;
        _Busy = true;

        try
        {
            // Only a notice is set: OnChanged is not called and the dialog stays open.
            if (await BillInformationDialog.ShowAsync(DialogService, Document.SalesOrderId, Document.BillNumber))
            {
                _Notice = L["InfoSaved"];
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task RegroupAsync()
    {
        // The confirmation box runs before _Busy is set. "is not true" treats a dismissed box,
        // which returns null, the same as Cancel.
        if (_Busy || await DialogService.ShowMessageBoxAsync(L["Confirm"], L["RegroupConfirm", Document.BillNumber], yesText: L["Ok"], cancelText: L["Cancel"]) is not true)
        {
            return;
        }

        await RunGestureAsync(async () =>
        {
            var result = await BillGroupApi.RegenerateBillGroupAsync(new BillGroupRegenerateRequest
            {
                BillGroupSalesOrderId = Document.SalesOrderId,
                UserLogin = _UserLogin,
                PosMachineName = PosContext.ServerMachineName
            });
            // The tuple feeds RunGestureAsync. "Regrouped" is the localizer key for the success
            // notice.
            return (result.IsSuccess, result.ErrorMessage.ForDisplay(), "Regrouped");
        });
    }

    /// <summary>
    /// Exécute une action métier et referme le dialogue sur le succès.
    /// L'échec est affiché sans bouger.
    /// </summary>
    private async Task RunGestureAsync(Func<Task<(bool Success, string? Error, string NoticeKey)>> gesture)
    {
        // Sets _Busy without checking it, so callers must check the flag themselves first.
        _Busy = true;
        _ActionError = null;
        _Notice = null;

        try
        {
            var (success, error, noticeKey) = await gesture();
            // On failure the dialog stays open; the finally block still clears _Busy after the
            // early return.
            if (!success)
            {
                _ActionError = L.ApiErrorText(error);
                return;
            }
            // OnChanged is awaited before the dialog closes, so the caller refreshes before
            // control returns.
            if (OnChanged != null) await OnChanged();
            _Notice = L[noticeKey];
            MudDialog?.Close();
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Lit les règlements d'une facture non archivée : le journal filtré par son
    /// numéro — une recherche par la date d'édition raterait un règlement
    /// antidaté —, borné par le client de la facture, trié par date.
    /// </summary>
    private async Task LoadPaymentsAsync()
    {
        // No read happens when nothing was paid or the bill has no customer; _Payments stays
        // empty.
        if (Document.Paid == 0 || Document.CustomerId is not { } customerId)
        {
            return;
        }
        if (Document.IsArchived)
        {
            return;
        }

        try
        {
            var result = await CustomerAccountApi.GetInvoicePaymentsApiAsync(new InvoicePaymentsRequest
            {
                From = Document.BillDate.Date,
                CustomerId = customerId,
                InvoiceNumber = Document.BillNumber
            });
            if (result is { IsSuccess: true, Data.Payments: { } raw })
            {
                // Payments are sorted in ascending order of PaymentDate.
                _Payments = raw.OrderBy(payment => payment.PaymentDate).ToArray();
            }
        }
        catch (Exception ex)
        {
            // The failure is only logged: no error is shown, and the bill still displays with an
            // empty payment list.
            Logger.LogWarning(ex, "Lecture des règlements de la facture impossible.");
        }
    }

    private bool CanCancelPayment(InvoicePayment payment)
    {
        // The settlement rule receives the whole payment list, not just the payment being tested.
        return !Document.IsArchived &&
               !string.IsNullOrWhiteSpace(_UserLogin) &&
               CustomerAccountRules.CanCancelSettlement(payment, _Payments);
    }

    private async Task CancelPaymentAsync(InvoicePayment payment)
    {
        // CanCancelPayment is checked again at click time, not only when the button is shown.
        if (_Busy || !CanCancelPayment(payment)) return;
        _Busy = true;

        try
        {
            if (await CancelSettlementDialog.ShowAsync(DialogService, Document, payment))
            {
                if (OnChanged != null) await OnChanged();
                MudDialog?.Close();
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Builds a SalesOrder carrying only the id and the receipt number. This action neither checks
    /// nor sets _Busy.
    /// </summary>
    private Task ShowTicketAsync() =>
        ZTicketDialog.ShowAsync(DialogService, new SalesOrder
        {
            SalesOrderId = Document.SalesOrderId,
            ReceiptNumber = Document.ReceiptNumber
        }, null);

    private async Task PrintAsync()
    {
        if (_Busy) return;
        _Busy = true;
        _ActionError = null;
        _Notice = null;

        try
        {
            var result = await SalesOrderApi.OutputBillAsync(new BillOutputRequest
            {
                SalesOrderId = Document.SalesOrderId,
                PrintBill = true,
                ArchiveYear = Document.ArchiveYear,
                ArchiveMonth = Document.ArchiveMonth
            } );

            if (result is { IsSuccess: true, Data: { } data })
            {
                // The call can succeed overall while printing failed. In that case PrintError is
                // shown exactly as returned, without localization.
                if (!string.IsNullOrWhiteSpace(data.PrintError))
                {
                    _ActionError = data.PrintError;
                }
                else
                {
                    _Notice = L["Printed"];
                }
            }
            else
            {
                _ActionError = L.ApiErrorText(result.ErrorMessage);
            }
        }
        finally
        {
            _Busy = false;
        }
    }
}
