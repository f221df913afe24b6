/*
 * Lets a cashier undo a settlement made on a customer's account from the POS page. RunAsync
 * fetches the customer's payments from the last DaysBack days, narrows them with
 * CustomerAccountRules, and then opens three dialogues in a row: pick a payment, pick a reason,
 * confirm. After that it sends one cancel request carrying the reason, the current user login and
 * the machine name. Every dialogue and service is reached through the bound page's
 * ViewModelService. Any failure or cancel ends the flow with false, and only a successful register
 * reply shows a toast and returns true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

/// <summary>
/// Cancels a settlement a customer made on their account. The POS asks the register
/// to undo it rather than editing the payment itself.
/// </summary>
public sealed class CustomerSettlementCancellation
{
    /// <summary>
    /// Settlements older than this are not offered.
    /// </summary>
    const int DaysBack = 90;

    /// <summary>
    /// Set once in the constructor and only read afterwards, for the services and for the
    /// confirmation box palette.
    /// </summary>
    PosOrderViewModel page;

    /// <summary>
    /// Binds to the page the call is made from, since every dialogue this uses
    /// (choice lists, confirmations, toasts) belongs to it.
    /// </summary>
    public CustomerSettlementCancellation(PosOrderViewModel page)
    {
        this.page = page;
    }

    /// <summary>
    /// Read through the page on each access rather than stored, so it is whatever service the page
    /// holds at call time.
    /// </summary>
    ViewModelService ViewModelService => page.ViewModelService;

    /// <summary>
    /// Re-evaluated on each use, so the language is checked again for every text built.
    /// </summary>
    static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    /// <summary>
    /// Runs the whole flow for the chosen customer: list the settlements to undo, ask
    /// which one and why, confirm, then tell the register. Returns true once the
    /// register has actually undone it.
    /// </summary>
    public async Task<bool> RunAsync(CustomerLine line)
    {
        var title = French ? "ANNULER UN RÈGLEMENT" : "CANCEL A PAYMENT";

        // DateTime.Today is midnight, so the window covers whole days whatever the time of the
        // call.
        ApiResult<InvoicePaymentsResult> listing = await ViewModelService.CustomerAccountService.GetInvoicePaymentsAsync(
            new InvoicePaymentsRequest
            {
                From = DateTime.Today.AddDays(-DaysBack),
                CustomerId = line.CustomerId
            });

        // A null result, a failed call and missing data are handled alike: the register's error
        // text is passed to RefusalText with a fallback message.
        if (listing == null || !listing.IsSuccess || listing.Data == null)
        {
            await ShowAsync(title, Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(listing?.ErrorMessage,
                French ? "La caisse n'a pas rendu les règlements du client." : "The register did not return the customer's payments."));
            return false;
        }

        // An empty filtered list gets its own message instead of an empty chooser.
        var payments = CustomerAccountRules.CancellableSettlements(listing.Data.Payments);
        if (payments.Count == 0)
        {
            await ShowAsync(title, French ? $"AUCUN RÈGLEMENT À ANNULER DANS LES {DaysBack} DERNIERS JOURS" : $"NO PAYMENT TO CANCEL IN THE LAST {DaysBack} DAYS");
            return false;
        }

        // Each item carries the payment id as text, which is how the choice is matched back to a
        // payment below.
        var choice = await ViewModelService.AskChoiceAsync(
            French ? "CHOISIR LE RÈGLEMENT À ANNULER" : "CHOOSE THE PAYMENT TO CANCEL",
            French ? $"{line.Login}  ·  LES {DaysBack} DERNIERS JOURS" : $"{line.Login}  ·  THE LAST {DaysBack} DAYS",
            null,
            payments.Select(payment => new ChoiceItem { Name = Describe(payment), Value = payment.SalesOrderPaymentId.ToString() }).ToArray());

        // A dismissed chooser or a null value ends the flow without any message.
        if (choice?.Value is not { } paymentId)
        {
            return false;
        }

        // Compares ids with the same ToString form used to build the items; no match ends quietly.
        var chosen = payments.FirstOrDefault(payment => payment.SalesOrderPaymentId.ToString() == paymentId);
        if (chosen == null)
        {
            return false;
        }

        var reason = await ViewModelService.AskChoiceAsync(
            French ? "MOTIF DE L'ANNULATION DU RÈGLEMENT" : "REASON FOR CANCELLING THE PAYMENT",
            Describe(chosen),
            null,
            CustomerAccountRules.CancelSettlementReasons.Select(motive => new ChoiceItem { Name = motive, Value = motive }).ToArray());

        // Reasons come straight from CancelSettlementReasons; a blank value is treated like a
        // cancel.
        if (reason?.Value is not { } selectedReason || string.IsNullOrWhiteSpace(selectedReason))
        {
            return false;
        }

        var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Warning,
            French ? "CONFIRMATION" : "CONFIRMATION",
            French
                ? $"ANNULER LE RÈGLEMENT {PaymentType.GetPaymentTypeLabel(chosen.PaymentType)} {SystemConfig.FormatAmount(chosen.AmountTtc)} DE LA FACTURE {chosen.InvoiceNumber} ?\nELLE REPASSERA À RÉGLER."
                : $"CANCEL THE {PaymentType.GetPaymentTypeLabel(chosen.PaymentType)} PAYMENT OF {SystemConfig.FormatAmount(chosen.AmountTtc)} ON INVOICE {chosen.InvoiceNumber}?\nIT WILL BE DUE AGAIN.",
            null,
            French ? "Oui" : "Yes",
            French ? "Non" : "No",
            page.PosAppearanceConfig.General.Palette);
        // Only an explicit true counts, so a null or false answer from the overlay declines.
        if (confirmed != true)
        {
            return false;
        }

        // Stays null only when the register answers successfully with data; both failure paths set
        // it and share the one message box below.
        string error = null;
        try
        {
            var webResult = await ViewModelService.CustomerAccountService.CancelInvoiceSettlementAsync(new CancelInvoiceSettlementRequest
            {
                SalesOrderPaymentId = chosen.SalesOrderPaymentId,
                Reason = selectedReason,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName()
            });

            if (webResult == null || !webResult.IsSuccess || webResult.Data == null)
            {
                error = Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(webResult?.ErrorMessage,
                    French ? "La caisse n'a pas confirmé l'annulation." : "The register did not confirm the cancellation.");
            }
        }
        catch (Exception exception)
        {
            // The exception is logged under the class name, and its message is what the cashier
            // sees.
            ViewModelService.Logger.LogError(exception, nameof(CustomerSettlementCancellation));
            error = exception.Message;
        }

        if (error != null)
        {
            await ShowAsync(title, error);
            return false;
        }

        await ViewModelService.ShowToastAsync(French ? "RÈGLEMENT ANNULÉ" : "PAYMENT CANCELLED", 3000);
        return true;
    }

    /// <summary>
    /// One settlement as the chooser shows it: day, mode, amount and the invoice it was
    /// taken on.
    /// </summary>
    static string Describe(InvoicePayment payment)
    {
        // The date pattern is fixed day-first whatever the language.
        return $"{payment.PaymentDate:dd/MM/yyyy HH:mm}  ·  {PaymentType.GetPaymentTypeLabel(payment.PaymentType)}  ·  {SystemConfig.FormatAmount(payment.AmountTtc)}  ·  {payment.InvoiceNumber}";
    }

    /// <summary>
    /// The overlay's answer is discarded; callers only wait for it to close.
    /// </summary>
    Task ShowAsync(string title, string message)
    {
        return ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message);
    }
}
