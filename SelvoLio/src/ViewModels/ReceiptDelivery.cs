/*
 * Hands a past ticket to the customer again through the till, as a PDF on the device or by mail.
 * DeliverAsync checks the offline state, then asks for the reprint reason and the channel, and
 * fills a ReceiptDeliverRequest. For mail, it prefills the address from the customer record
 * through GetCustomerEmailAsync before calling the till. Outcomes come back as messages for the
 * page to show, with null only when the channel choice is cancelled. A failed till call or file
 * hand-off is returned as a message rather than thrown.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public sealed class ReceiptDelivery
{
    private readonly PosOrderViewModel _Page;

    public ReceiptDelivery(PosOrderViewModel page)
    {
        _Page = page;
    }

    private SelvoLio.Views.ViewModelService ViewModelService => _Page.ViewModelService;

    // null : annulé sans rien remettre.
    public async System.Threading.Tasks.Task<string?> DeliverAsync(Guid salesOrderId, string ticketNumber, string? customerLogin,
        int? archiveYear = null, int? archiveMonth = null)
    {
        // Remettre un ticket passe par la caisse : hors ligne, c'est impossible.
        if (ViewModelService.IsReprintOffline)
        {
            return "RÉIMPRESSION IMPOSSIBLE HORS CONNEXION";
        }

        // Le motif vu en caisse : commun aux deux voies de remise.
        string reason = await ViewModelService.AskReprintReasonAsync();
        // A cancelled reason returns a message, not null; only the channel choice below returns
        // null.
        if (reason == null)
        {
            return "Remise annulée";
        }

        ChoiceItem way = await ViewModelService.AskChoiceAsync("TICKET", ticketNumber + " : comment le remettre au client ?", null, new List<ChoiceItem>
        {
            new ChoiceItem { Name = "PDF", Value = "PDF" },
            new ChoiceItem { Name = "ENVOYER PAR MAIL", Value = "MAIL" }
        });
        if (way == null)
        {
            return null;
        }

        // Archive year and month are passed through as given and are null by default.
        ReceiptDeliverRequest request = new ReceiptDeliverRequest
        {
            SalesOrderId = salesOrderId,
            Channel = way.Value,
            DuplicataReason = reason,
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty,
            ArchiveYear = archiveYear,
            ArchiveMonth = archiveMonth
        };

        // The branch depends on Value, not Name: "MAIL" asks for an address, while "PDF" goes
        // straight to the till call.
        if (way.Value == "MAIL")
        {
            // L'adresse est préremplie avec celle de la fiche client.
            string candidate = await GetCustomerEmailAsync(customerLogin);
            string email = (await ViewModelService.AskTextAsync(
                "Envoyer le ticket par mail", candidate ?? string.Empty, true, "Adresse mail du client",
                ESystemKeyboardType.Mail))?.Trim();
            // The typed address is trimmed, so an address made only of spaces counts as none, and
            // nothing is sent.
            if (string.IsNullOrEmpty(email))
            {
                return "Aucune adresse mail : le ticket n'est pas envoyé";
            }

            request.Email = email;
        }

        ApiResult<ReceiptDeliverResult> result;
        try
        {
            result = await ViewModelService.SalesOrderService.DeliverReceiptAsync(request);
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, nameof(ReceiptDelivery));
            // The exception is logged and turned into a failed result, so it goes through the same
            // message path as a refusal from the till.
            result = ApiResult<ReceiptDeliverResult>.Failure(ex.Message, ex);
        }

        if (!result.IsSuccess || result.Data == null)
        {
            return "⚠ Ticket non remis : "
                + Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(result.ErrorMessage, "réponse non reçue");
        }

        // For mail, the returned content is not checked; a successful call is enough.
        if (way.Value == "MAIL")
        {
            return "Ticket envoyé à " + request.Email;
        }

        byte[] pdf = result.Data.Content;
        if (pdf == null || pdf.Length == 0)
        {
            return "⚠ Le PDF du ticket n'est pas revenu de la caisse";
        }

        try
        {
            // Without a document name, the file is named from the ticket number. Spaces become
            // underscores, so ticket "A 7" gives Ticket_A_7.pdf.
            string name = string.IsNullOrWhiteSpace(result.Data.DocumentName)
                ? "Ticket_" + ticketNumber
                : result.Data.DocumentName;
            // A throw here is caught below and turned into a message, like a failure of the file
            // delivery itself.
            var services = Microsoft.Maui.IPlatformApplication.Current?.Services
                ?? throw new InvalidOperationException("Services indisponibles");
            await services.GetRequiredService<Brimera.CarreWebComponents.BackOffice.Components.IFileDelivery>()
                .DeliverAsync(name.Replace(' ', '_') + ".pdf", pdf, "application/pdf");
            return "Ticket PDF remis";
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, nameof(ReceiptDelivery));
            return "⚠ Le PDF du ticket n'a pas pu être remis : " + ex.Message;
        }
    }

    // Mail du client de la commande, depuis sa fiche. Null si absent : on demande alors l'adresse.
    private async System.Threading.Tasks.Task<string?> GetCustomerEmailAsync(string? customerLogin)
    {
        // A blank login skips the lookup, and the mail prompt then starts empty.
        if (string.IsNullOrWhiteSpace(customerLogin))
        {
            return null;
        }

        try
        {
            var services = Microsoft.Maui.IPlatformApplication.Current?.Services;
            var customerService = services?.GetRequiredService<Brimera.Objects.Services.BusinessServices.CustomerService>();
            // Null only when the platform services are absent. An unregistered service makes
            // GetRequiredService throw instead, and the catch turns that into null.
            if (customerService == null)
            {
                return null;
            }

            Brimera.TechnicalServices.ApiResult<Customer> result = await customerService.GetCustomerByLoginAsync(customerLogin);
            return result?.Data?.Email;
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, nameof(GetCustomerEmailAsync));
            return null;
        }
    }
}
