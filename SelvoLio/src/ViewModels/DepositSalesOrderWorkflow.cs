/*
 * Takes a deposit on an open customer order as a sequence that can be resumed. A one-time
 * preparation gathers the customer details, the amount and the payment method, then builds the
 * full save request. After that the order is saved, the deposit is created, its receipt number is
 * shown and printed, and any matching deposit bill is handed over. Finally the order is reloaded,
 * released and applied back to the page. Each finished stage is recorded in a field. When an
 * unanswered request is put off with "Later", RunCoreAsync returns false without setting
 * IsFinished, so a later Execute resumes at the first unfinished stage. The deposit operation id
 * is kept in Preferences under a per-order key so that a resent create call reuses it.
 */
namespace SelvoLio.ViewModels;

using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Dispatching;

/// <summary>One planned customer order receiving a deposit.</summary>
public sealed class DepositSalesOrderWorkflow : BaseBusinessWorkFlow
{
    /// <summary>Client page this workflow helps.</summary>
    private readonly PosOrderViewModel _Page;

    /// <summary>Open order whose current changes are sent once.</summary>
    private readonly OpSalesOrder _Order;

    /// <summary>The register ticket, staff and pending deposit operation.</summary>
    private readonly CreateDepositRequest _Request;

    /// <summary>Full save request prepared once and safely re-sent.</summary>
    private SalesOrderMobileObject? _SaveRequest;

    /// <summary>Register-confirmed deposit result.</summary>
    private AdvanceOnOrderSalesOrderResult? _Recorded;

    /// <summary>The register order loaded after writing its ticket onto it.</summary>
    private SalesOrderMobileObject? _Reloaded;

    /// <summary>True once the full order has been acknowledged.</summary>
    private bool _Saved;

    /// <summary>True once the cashier has read the ticket number.</summary>
    private bool _Acknowledged;

    /// <summary>True once printing finished or was accepted by hand.</summary>
    private bool _ReceiptHandled;

    /// <summary>True once the deposit bill lookup and handover finished.</summary>
    private bool _InvoiceHandled;

    /// <summary>Creates the deposit workflow for a planned order.</summary>
    public DepositSalesOrderWorkflow(PosOrderViewModel page, OpSalesOrder order) : base(page.ViewModelService)
    {
        _Page = page;
        _Order = order;
        // OperationId is read back from Preferences when an earlier attempt for this order left
        // one there. Otherwise a new Guid is used, so a workflow rebuilt after a restart repeats
        // the create call under the same id.
        _Request = new CreateDepositRequest
        {
            SalesOrderId = order.SalesOrder.SalesOrderId,
            OperationId = Preferences.Default.Get(OperationKey(order.SalesOrder.SalesOrderId), Guid.NewGuid().ToString()),
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
            CashDrawerCode = ViewModelService.PosMachineService.GetCurrentPosMachine().GetCurrentCashDrawerCode()
        };
    }

    /// <summary>Keeps a retry under the same operation until success.</summary>
    private static string OperationKey(Guid salesOrderId)
    {
        // There is one key per order, for example "DepositOperation:" followed by the order Guid
        // in its default string form.
        return "DepositOperation:" + salesOrderId;
    }

    /// <summary>Identifier of the selected order, also used by the view.</summary>
    public Guid OrderId => _Request.SalesOrderId;

    /// <summary>Removes the per-order stable operation key.</summary>
    private void ClearOperation()
    {
        Preferences.Default.Remove(OperationKey(OrderId));
    }

    /// <summary>True once the deposit is recorded or the workflow is quit.</summary>
    public bool IsFinished { get; private set; }

    /// <summary>True when the application is displayed in French.</summary>
    private bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;

    /// <summary>Common visible title for every deposit step.</summary>
    private string Title => French ? "ACOMPTE" : "DEPOSIT";

    /// <summary>Mirrors workflow-owned UI blocking on the page.</summary>
    protected override void OnIsBusyChanged(bool isBusy)
    {
        _Page.IsBusy = isBusy;
    }

    /// <summary>Starts the embedded changes-then-deposit sequence.</summary>
    protected override void Execute(Action<bool?> callback)
    {
        // Execute returns at once, and the outcome reaches callback from RunAsync when the flow
        // ends.
        FireAndForget.Forget(RunAsync(callback), callback);
    }

    /// <summary>Runs the whole dialog flow and reports cancellation or completion once.</summary>
    private async Task RunAsync(Action<bool?> callback)
    {
        // completed stays false on any exception, because the exception is logged and shown here
        // rather than rethrown. IsBusy is cleared in finally before callback runs, and callback is
        // invoked once with true or false.
        bool completed = false;
        try
        {
            completed = await RunCoreAsync();
        }
        catch (Exception e)
        {
            ViewModelService.Logger.LogError(e, nameof(DepositSalesOrderWorkflow));
            await ShowErrorAsync(e.Message);
        }
        finally
        {
            IsBusy = false;
        }
        callback(completed);
    }

    /// <summary>Claims, validates and saves the order before ticket creation.</summary>
    /// <returns>True only after the workflow outcome is known.</returns>
    private async Task<bool> RunCoreAsync()
    {
        // A finished workflow reports false and sends nothing more.
        if (IsFinished) return false;
        // Preparation runs only while no save request exists. Cancelling any prompt there ends the
        // workflow for good, whereas a deferred request later on leaves it resumable.
        if (_SaveRequest == null && !await PrepareAsync()) { IsFinished = true; return false; }
        if (!_Saved)
        {
            // RequestAsync returns null only when the user chose Later. Returning false without
            // IsFinished lets the next run resend the same _SaveRequest.
            SalesOrderMobileObject? saved = await RequestAsync(() => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(_SaveRequest!, true));
            if (saved == null) return false;
            // Any Result other than 0 or 1 is treated as a refusal: its message is shown and the
            // workflow ends.
            if (saved.Result != 0 && saved.Result != 1) { await ShowErrorAsync(saved.ErrorMessage); IsFinished = true; return false; }
            if (saved.SalesOrder == null) throw new InvalidOperationException(French ? "La caisse n'a pas rendu la commande." : "The register did not return the order.");
            _Page.ApplyServerOrder(_Order, saved);
            _Saved = true;
        }
        if (_Recorded == null)
        {
            // The key is written just before the call so that an interrupted request leaves the
            // operation id for the constructor to reuse. It is removed once any response arrives,
            // whether success or refusal.
            Preferences.Default.Set(OperationKey(OrderId), _Request.OperationId);
            AdvanceOnOrderSalesOrderResult? recorded = await RequestAsync(() => ViewModelService.SalesOrderService.CreateDepositAsync(_Request));
            if (recorded == null) return false;
            ClearOperation();
            if (recorded.ResultCode != 0) { await ShowErrorAsync(recorded.ErrorMessage); IsFinished = true; return false; }
            _Recorded = recorded;
        }
        SalesOrder? ticket = _Recorded.AdvanceSalesOrder;
        // A recorded deposit without a receipt number clears _Recorded and throws. RunAsync then
        // shows the message and reports false, and IsFinished stays false.
        if (ticket == null || string.IsNullOrWhiteSpace(ticket.ReceiptNumber))
        {
            _Recorded = null;
            throw new InvalidOperationException(French ? "Acompte enregistré, mais ticket absent de la réponse." : "Deposit recorded, but its receipt is missing from the response.");
        }
        if (!_Acknowledged)
        {
            // The receipt number is shown only once, even when later stages are resumed.
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, French ? "ACOMPTE ENREGISTRÉ" : "DEPOSIT RECORDED", (French ? "Ticket" : "Receipt") + " : " + ticket.ReceiptNumber);
            _Acknowledged = true;
        }
        if (!_ReceiptHandled)
        {
            // The register is asked for the receipt. When it returns text items, they are printed
            // locally if the embedded printer setting is on or the receipt printer configuration
            // is active. With no text items, a warning appears only when the response is missing
            // (Later chosen), not printed, or reports a device error. Print problems only warn,
            // and this stage is marked done regardless.
            ClientPrintReceiptRequest printRequest = new()
            {
                SalesOrderId = ticket.SalesOrderId,
                PrintUserLogin = _Request.UserLogin,
                PrintPosMachineName = _Request.PosMachineName
            };
            SalesOrderPrintResult? printed = await RequestAsync(() => ViewModelService.SalesOrderService.ClientPrintReceiptAsync(printRequest));
            List<TextItem>? texts = printed?.TextItems;
            if (texts is { Count: > 0 })
            {
                bool usable = ViewModelService.SettingsService.UseEmbeddedPrinter || (ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager() as Brimera.Objects.SystemConfigurationStateManager)!.IsActive;
                if (!usable)
                    await ShowErrorAsync(French ? "Acompte enregistré. Aucune imprimante de ticket configurée sur cet appareil." : "Deposit recorded. No receipt printer configured on this device.");
                else if (!await new ReceiptPrintWorkflow(texts, _Page, true).RunTask())
                    await ShowErrorAsync(French ? "Acompte enregistré. Ticket non imprimé : le réimprimer depuis les ventes terminées." : "Deposit recorded. Receipt not printed: reprint it from completed sales.");
            }
            else if (printed == null || !printed.IsPrinted || printed.HasDeviceError)
                await ShowErrorAsync(French ? "Acompte enregistré. Ticket non imprimé : le réimprimer depuis les ventes terminées." : "Deposit recorded. Receipt not printed: reprint it from completed sales.");
            _ReceiptHandled = true;
        }
        if (!_InvoiceHandled)
        {
            // The stage returns false only when the bill lookup was deferred, leaving
            // _InvoiceHandled false for the next run.
            if (!await HandleDepositInvoiceAsync(ticket)) return false;
            _InvoiceHandled = true;
        }
        // ??= keeps an order already reloaded by an earlier run. The reload uses the source order
        // from the deposit result when present, otherwise the local order.
        _Reloaded ??= await RequestAsync(() => ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(_Recorded.SourceSalesOrder ?? _Order.SalesOrder, EMergeMode.Overwritten, _Request.UserLogin, _Request.PosMachineName));
        if (_Reloaded == null) return false;
        // && binds tighter than ||, so the test reads: no order returned, or a Result other than 0
        // and 1. The deposit already exists, so this outcome still counts as completed.
        if (_Reloaded.SalesOrder == null || _Reloaded.Result != 0 && _Reloaded.Result != 1)
        {
            await ShowErrorAsync(_Reloaded.ErrorMessage ?? (French ? "Acompte enregistré. Commande non rechargée : la rouvrir depuis les commandes en cours." : "Deposit recorded. Order not reloaded: reopen it from open orders."));
            IsFinished = true;
            return true;
        }
        // The released order replaces the reloaded order's SalesOrder before being applied, so the
        // page receives the released version.
        SalesOrderMobileObject? released = await RequestAsync(() => ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(_Reloaded.SalesOrder!));
        if (released == null) return false;
        if (released.SalesOrder == null) throw new InvalidOperationException(French ? "La caisse n'a pas rendu la commande libérée." : "The register did not return the released order.");
        _Reloaded.SalesOrder = released.SalesOrder;
        _Page.ApplyServerOrder(_Order, _Reloaded);
        IsFinished = true;
        return true;
    }

    /// <summary>Looks up the deposit's bill whose ticket number matches the receipt.</summary>
    private async Task<bool> HandleDepositInvoiceAsync(SalesOrder ticket)
    {
        // Bills are looked up by order id. A null result means the user deferred the lookup.
        AdvanceInvoice[]? bills = await RequestAsync(() => ViewModelService.SalesOrderService.GetAdvanceInvoicesAsync(OrderId));
        if (bills == null) return false;
        // The first bill whose ticket number equals the receipt number, ignoring case, is
        // selected.
        AdvanceInvoice? invoice = bills.FirstOrDefault(found => string.Equals(found.AdvanceTicketNumber, ticket.ReceiptNumber, StringComparison.OrdinalIgnoreCase));
        // No matching bill is not an error, so the stage counts as done without a handover.
        if (invoice == null) return true;
        await new BillHandover(_Page).DeliverAsync(ticket.SalesOrderId, invoice.BillNumber, French ? "FACTURE D'ACOMPTE" : "DEPOSIT INVOICE", French ? "Acompte enregistré." : "Deposit recorded.", _Page.DepositCustomerEmail, _Request.UserLogin, _Request.PosMachineName, BillHandoverWording.DepositInvoice(French, Title));
        return true;
    }

    /// <summary>Asks the order changes and payment once before the retryable requests.</summary>
    /// <returns>True when the full save and deposit can be attempted.</returns>
    private async Task<bool> PrepareAsync()
    {
        if (!await _Page.PrepareDepositCustomerAsync(_Order)) return false;
        // The last argument is true when the order has no customer login.
        CustomerOrderInput? customer = await CustomerOrderInputs.AskAsync(ViewModelService, Title, _Order.SalesOrder, string.IsNullOrWhiteSpace(_Order.SalesOrder.CustomerLogin));
        if (customer == null) return false;
        _Request.PlanificationDate = customer.PlanificationDate;
        _Request.OrderInformation = customer.Information;
        _Request.CustomerComment = customer.Comment;
        // The prompt repeats until a valid amount is entered or the prompt is cancelled.
        while (true)
        {
            double? answer = await ViewModelService.AskNumberAsync(French ? "Montant de l'acompte" : "Deposit amount", (French ? "Reste à payer" : "Remaining due") + " : " + SystemConfig.FormatAmount(_Order.SalesOrder.TotalRemainDue), null);
            if (!answer.HasValue) return false;
            // The double goes through its round-trip string to reach a decimal. NaN, infinity or
            // values too large for decimal fail to parse and fall through to the error. For
            // example, 12.345 becomes 12.345m and then rounds away from zero to 12.35. An entry of
            // 0.004 rounds to 0.00 and is rejected by the greater-than-zero check.
            if (decimal.TryParse(answer.Value.ToString("R", CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal amount))
            {
                amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
                if (amount > 0m && amount <= _Order.SalesOrder.TotalRemainDue)
                {
                    _Request.Value = amount;
                    break;
                }
            }
            await ShowErrorAsync(French ? "Le montant doit être supérieur à zéro et ne pas dépasser le reste à payer." : "The amount must be greater than zero and not exceed the remaining due.");
        }
        ChoiceItem[] choices = [.. ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true).Where(type => !DepositTicket.IsForbiddenDepositPayment(type.Type)).Select(type => new ChoiceItem { Name = type.Label, Value = type.Type })];
        if (choices.Length == 0) { await ShowErrorAsync(French ? "Aucun mode de règlement d'acompte configuré." : "No deposit payment method configured."); return false; }
        // The answer must be a choice with a non-null Value. A missing choice or a null Value
        // cancels preparation.
        if (await ViewModelService.AskChoiceAsync(French ? "Mode de règlement" : "Payment method", null, null, choices, 1) is not { Value: { } payment }) return false;
        _Request.PaymentType = payment;
        // The save request is built last, so _SaveRequest is non-null only when every answer was
        // given. It carries the same user and machine as the deposit request.
        _SaveRequest = _Page.CreateOpenOrderSaveRequest(_Order);
        _SaveRequest.UserLogin = _Request.UserLogin;
        _SaveRequest.PosMachineName = _Request.PosMachineName;
        return true;
    }

    /// <summary>Runs a nullable API call until success or, when deferring is allowed, explicit cancellation.</summary>
    private async Task<T?> RequestAsync<T>(Func<Task<ApiResult<T>>> call, bool canDefer = true) where T : class
    {
        // The loop returns the first non-null data. Otherwise it shows the error text and asks to
        // retry. With canDefer, any answer other than Retry returns null. Without it, the loop
        // continues until data arrives. Every call in this class uses the default, so Later is
        // always offered.
        while (true)
        {
            T? data = null;
            string? error = null;
            // A call whose success callback delivers null is treated the same as a failure.
            await CallApiAsync(call, nameof(DepositSalesOrderWorkflow), value => data = value, (message, _) => error = message);
            if (data != null) return data;
            bool? retry = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, Title, French ? "Réponse non reçue. Réessayer reprend la même tentative, sans nouvel acompte." : "No response received. Retry resumes the same attempt, without another deposit.", error, French ? "Réessayer" : "Retry", canDefer ? (French ? "Plus tard" : "Later") : null);
            if (retry != true && canDefer) return null;
        }
    }

    /// <summary>Modal error centered on the dialog service itself.</summary>
    private Task ShowErrorAsync(string message)
    {
        // A null message is replaced with a generic reason so the dialog is never empty.
        return ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, Title, message ?? (French ? "La caisse n'a pas fourni de motif." : "The register did not provide a reason."));
    }
}
