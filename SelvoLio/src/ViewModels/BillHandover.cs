/*
 * Runs the last step of closing a sale: the user picks print, mail or both, an email address is
 * asked when mail is wanted, and one server call renders the bill and prints or mails it. When the
 * server returns text items, the bill is also printed on this machine through
 * ReceiptPrintWorkflow. Failures, whether thrown, reported by the server or from local printing,
 * are shown in an error box. BillHandoverWording supplies the French or English texts.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

/// <summary>
/// Final step of a sales closing: delivery method is asked once, then the server renders and sends or prints whatever is asked
/// (Brimera.Objects.BillOutputRequest).
/// </summary>
public sealed class BillHandover
{
    private readonly PosOrderViewModel page;

    public BillHandover(PosOrderViewModel page)
    {
        this.page = page;
    }

    private ViewModelService ViewModelService => page.ViewModelService;

    /// <summary>
    /// Returns false only when the user closes the delivery choice; every other path, including
    /// failed or skipped delivery, returns true.
    /// </summary>
    public async Task<bool> DeliverAsync(Guid salesOrderId, string billNumber, string title, string failurePrefix, string? suggestedEmail, string userLogin, string posMachineName, BillHandoverWording? wording = null)
    {
        // Without wording, the generic document texts are used in the current app language.
        wording ??= BillHandoverWording.Piece(BusinessContext.Current.CurrentLanguage == EAppLanguage.French);
        var choiceResult = await ViewModelService.AskChoiceAsync(title, wording.Choose(billNumber), null, [
            new ChoiceItem() { Name = wording.PrintLabel, Value = "PRINT" },
            new ChoiceItem() { Name = wording.MailLabel, Value = "MAIL" },
            new ChoiceItem() { Name = wording.BothLabel, Value = "BOTH" }
        ], 1);
        if (choiceResult is null) return false;
        string email = string.Empty;
        if (choiceResult.Value is "MAIL" or "BOTH")
        {
            // The suggested address is only prefilled; a cancelled or blank entry ends up empty
            // after trimming.
            email = (await ViewModelService.AskTextAsync(wording.EmailPrompt, suggestedEmail ?? string.Empty))?.Trim() ?? string.Empty;
            if (email.Length is 0)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, wording.NoAddress(choiceResult.Value is "MAIL"));
                // With mail only and no address the server is not called; with both, the flow goes
                // on and prints only, since the request carries an empty email.
                if (choiceResult.Value is "MAIL") return true;
            }
        }
        // When the embedded printer is in use, the server is asked to return the bill as text
        // items so it can be printed locally.
        bool withTextItems = ViewModelService.SettingsService.UseEmbeddedPrinter;
        string failureTitle = wording.FailureTitle ?? title;
        ApiResult<BillOutputResult> result;

        try
        {
            result = await ViewModelService.SalesOrderService.OutputBillAsync(new()
            {
                SalesOrderId = salesOrderId,
                PrintBill = choiceResult.Value is "PRINT" or "BOTH",
                WithTextItems = withTextItems,
                Email = email,
                UserLogin = userLogin,
                PosMachineName = posMachineName
            });
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "BillHandover");
            // A thrown call is logged and turned into a failed result, so it shows the same
            // not-delivered message as a server-side failure.
            result = ApiResult<BillOutputResult>.Failure(ex.Message, ex);
        }
        if (result.IsSuccess is false || result.Data is null)
        {
            await ShowFailureAsync(failureTitle, wording.NotDelivered(failurePrefix, result.ErrorMessage));
            return true;
        }
        List<string> failures = [];
        List<TextItem>? bill = result.Data.TextItems;
        if (bill is { Count: > 0 })
        {
            // Only an explicit false from the local print run counts as a failure; local, print
            // and mail errors are collected and shown together in one box.
            if ((await new ReceiptPrintWorkflow(bill, page, true).RunTask()) is false) failures.Add(wording.PrintingFailed);
        }
        if (result.Data.PrintError is { } printError) failures.Add(wording.PrintError(printError));
        if (result.Data.MailError is { } mailError) failures.Add(wording.MailError(mailError));

        if (failures.Count > 0) await ShowFailureAsync(failureTitle, wording.Failed(failurePrefix, billNumber, failures));
        return true;
    }

    private Task ShowFailureAsync(string title, string message)
    {
        return ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title, message);
    }
}

/// <summary>
/// Bill handover dialogues (French noun and feminity agreement)
/// </summary>
public sealed record BillHandoverWording(bool French, string Label, string Noun, string PromptPrefix = "", string? FailureTitle = null)
{
    /// <summary>
    /// Generic wording has no prompt prefix and no failure title, so the prompt starts with the
    /// bill number and failures use the dialog title.
    /// </summary>
    public static BillHandoverWording Piece(bool french) => new(french, french ? "Pièce" : "Document", french ? "la pièce" : "the document");

    /// <summary>
    /// Deposit invoice (sometimes the only post-service bill: provider orders and consignment pickups).
    /// </summary>
    public static BillHandoverWording DepositInvoice(bool french, string failureTitle) => new(french, french ? "Facture d'acompte" : "Deposit invoice", french ? "la facture" : "the invoice", french ? "Facture " : "Invoice ", failureTitle);

    /// <summary>
    /// With the DepositInvoice prefix in English, bill "F12" reads "Invoice F12: how to give it to
    /// the customer?".
    /// </summary>
    public string Choose(string billNumber) => French ? (PromptPrefix + billNumber + " : comment la remettre au client ?") : (PromptPrefix + billNumber + ": how to give it to the customer?");
    public string PrintLabel => French ? "IMPRIMER" : "PRINT";
    public string MailLabel => French ? "ENVOYER PAR MAIL" : "SEND BY MAIL";
    public string BothLabel => French ? "IMPRIMER ET ENVOYER" : "PRINT AND SEND";
    public string EmailPrompt => French ? "Adresse mail du client" : "Customer email";
    /// <param name="mailOnly">Whether the customer wanted it by mail only, without printing.</param>
    public string NoAddress(bool mailOnly) => mailOnly
        ? (French ? "Aucune adresse mail : " + Noun + " n'est pas envoyée. Elle se renvoie depuis FACTURES." : "No email address: " + Noun + " is not sent. Resend it from INVOICES.")
        : (French ? "Aucune adresse mail : " + Noun + " est seulement imprimée." : "No email address: " + Noun + " is only printed.");
    /// <summary>
    /// Starts with a space so it can follow the closing period of NotDelivered and Failed directly.
    /// </summary>
    public string Reprint => French ? " Réimprimer ou renvoyer depuis FACTURES." : " Reprint or resend it from INVOICES.";
    /// <summary>
    /// A null error falls back to a no-response text; prefix "Vente", Label "Pièce" and error
    /// "timeout" give "Vente Pièce non remise : timeout Réimprimer ou renvoyer depuis FACTURES."
    /// </summary>
    public string NotDelivered(string failurePrefix, string? error) => failurePrefix + " " + Label + (French ? " non remise : " : " not delivered: ") + (error ?? (French ? "réponse non reçue." : "no response.")) + Reprint;
    public string PrintingFailed => French ? "impression échouée" : "printing failed";
    public string PrintError(string error) => (French ? "impression : " : "printing: ") + error;
    public string MailError(string error) => (French ? "mail : " : "mail: ") + error;
    /// <summary>
    /// Prefix "Vente", bill "F12" and failures "mail : x" and "impression échouée" give "Vente
    /// Pièce F12 (mail : x; impression échouée). Réimprimer ou renvoyer depuis FACTURES."
    /// </summary>
    public string Failed(string failurePrefix, string billNumber, IEnumerable<string> failures) => $"{failurePrefix} {Label} {billNumber} ({string.Join("; ", failures)}).{Reprint}";
}
