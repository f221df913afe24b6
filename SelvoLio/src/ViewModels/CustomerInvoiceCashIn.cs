namespace SelvoLio.ViewModels;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.Extensions.Logging;

/// <summary>
/// Settling one open invoice of the selected customer: which invoice (still-due ones,
/// oldest due date first), its remaining balance as the amount, the payment type (only
/// the invoice-kind modes), then the settlement and the offer to print its receipt.
/// One invoice at a time.
/// </summary>
public sealed class CustomerInvoiceCashIn
{
    private readonly PosOrderViewModel page;

    public CustomerInvoiceCashIn(PosOrderViewModel page)
    {
        this.page = page;
    }

    private SelvoLio.Views.ViewModelService ViewModelService => this.page.ViewModelService;

    // The smart UI's current language.
    private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;

    /// <summary>True once the settlement landed; false = nothing was moved (empty,
    /// cancelled, or refused - the message box already told how).</summary>
    public async Task<bool> RunAsync(CustomerLine line)
    {
        var title = French ? "RÉGLER UNE FACTURE" : "PAY AN INVOICE";
        var result = await this.ViewModelService.CustomerAccountService.GetAccountBalanceAsync(line.CustomerId);
        // The open invoices come with the balance answer, so one failed call stops the whole flow.
        if (result is not { IsSuccess: true, Data: { } data })
        {
            await ShowAsync(title, result?.ErrorMessage ?? (French
                ? "La caisse n'a pas confirmé le compte du client." : "The register did not confirm the customer account."));
            return false;
        }

        // The still-due invoices, oldest due date first; they come with the account answer.
        var invoices = (data.ProOpenInvoices ?? [])
            .Where(invoice => invoice.Remaining > 0m)
            .OrderBy(invoice => invoice.DueDate)
            .ThenBy(invoice => invoice.BillNumber)
            .ToArray();
        if (invoices.Length == 0)
        {
            await ShowAsync(title, French ? "AUCUNE FACTURE A REGLER" : "NO INVOICE TO PAY");
            return false;
        }

        // One invoice at a time.
        if (await this.ViewModelService.AskChoiceAsync(
                French ? "CHOISIR LA FACTURE A REGLER" : "CHOOSE THE INVOICE TO PAY",
                French ? "REGLEZ UNE SEULE FACTURE A LA FOIS" : "PAY ONE INVOICE AT A TIME",
                null,
                invoices.Select(invoice => new ChoiceItem
                {
                    Name = $"{invoice.BillNumber}  ·  {invoice.BillDate:dd/MM/yyyy}  ·  {(French ? "ÉCHÉANCE" : "DUE")} {invoice.DueDate:dd/MM/yyyy}  ·  {SystemConfig.FormatAmount(invoice.Remaining)}",
                    Value = invoice.SalesOrderId.ToString()
                }).ToArray(),
                1) is not { Value: { } invoiceId })
            return false;
        // The choice comes back as a string, so it is matched against the list already shown; no
        // second call is made.
        if (invoices.FirstOrDefault(invoice => invoice.SalesOrderId.ToString() == invoiceId) is not { } due)
            return false;

        // The amount: the invoice's remaining balance.
        var amount = due.Remaining;

        // The payment type: only the invoice-kind modes.
        var paymentTypes = this.ViewModelService.PaymentTypeService.GetInvoiceSettlementPaymentTypes()
            .Where(type => CustomerAccountRules.IsInvoiceMode(type.Type))
            .Select(type => new ChoiceItem { Name = type.Label, Value = type.Type })
            .ToArray();
        if (paymentTypes.Length == 0)
        {
            await ShowAsync(title, French ? "Aucun mode de règlement configuré." : "No payment method configured.");
            return false;
        }
        if (await this.ViewModelService.AskChoiceAsync(
                French ? "CHOISIR LE MODE DE REGLEMENT" : "CHOOSE THE PAYMENT METHOD",
                $"{due.BillNumber}  ·  {SystemConfig.FormatAmount(amount)}",
                null,
                paymentTypes,
                1) is not { Value: { } paymentType })
            return false;

        // The settlement of the chosen invoice, by the connected user on this machine.
        CustomerTransactionResult? done = null;
        string? error = null;
        try
        {
            // The invoice's sales order id is sent with the customer id, so the settlement targets
            // that invoice and not the account in general.
            var transactionResult = await this.ViewModelService.CustomerAccountService.ExecuteSalesOrderTransactionAsync(
                CustomerAccountRules.InvoiceCashIn(
                    line.CustomerId,
                    due.SalesOrderId,
                    amount, paymentType,
                    this.ViewModelService.UserService.GetCurrentUserLogin(),
                    this.ViewModelService.PosMachineService.GetCurrentPosMachineName()));
            // A success without data is handled as a refusal, as in the deposit flow.
            if (transactionResult is { IsSuccess: true, Data: { } transaction })
                done = transaction;
            else
                error = Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(
                    transactionResult?.ErrorMessage,
                    French ? "La caisse n'a pas confirmé le règlement." : "The register did not confirm the payment.");
        }
        catch (Exception ex)
        {
            this.ViewModelService.Logger.LogError(ex, nameof(CustomerInvoiceCashIn));
            error = ex.Message;
        }
        if (done is null)
        {
            await ShowAsync(title, error ?? string.Empty);
            return false;
        }

        // "TRANSACTION DONE" and the offer to print the receipt.
        if (done.SalesOrder is { } order)
            await new CustomerAccountReceipt(this.page).OfferAsync(title, order.SalesOrderId);
        // As with deposits, true means the settlement landed, whether or not a receipt could be
        // offered.
        return true;
    }

    private Task ShowAsync(string title, string message) =>
        this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message, null, "OK");
}
