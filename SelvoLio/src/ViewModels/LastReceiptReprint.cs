using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

/// <summary>
/// Réimpression du ticket précédent depuis le Kiosk : on demande la dernière
/// vente terminée du poste, on contrôle le droit de réimpression sur son type
/// de vente, puis on envoie au serveur l'action de réimpression avec sa raison.
/// </summary>
public sealed class LastReceiptReprint
{
    PosOrderViewModel Page;

    public LastReceiptReprint(PosOrderViewModel page)
    {
        Page = page;
    }

    SelvoLio.Views.ViewModelService ViewModelService => Page.ViewModelService;

    public async Task<string> RunAsync()
    {
        /*
         * La réimpression passe par le serveur : hors connexion on refuse net.
         */
        if (ViewModelService.IsReprintOffline)
            return "RÉIMPRESSION IMPOSSIBLE HORS CONNEXION";

        // Null machine or user names become empty strings before the search and the action.
        string machine = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
        string user = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;

        SalesOrder last;
        try
        {
            last = await FindLastAsync(machine);
        }
        catch (Exception exception)
        {
            ViewModelService.Logger.LogError(exception, "LastReceiptReprint");
            return "⚠ Dernier ticket illisible : " + exception.Message;
        }

        if (last == null)
            return "PAS DE DERNIER TICKET";

        /*
         * Contrôle du droit de réimpression sur le type de vente du ticket.
         */
        if (!SecurityCheckWorkflow.HasRole(ViewModelService, true, last.SalesTypeName,
            ESalesTypeRoleFlag1.ReprintLastInvoice))
        {
            await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService);
            // An empty string means the access-denied dialog has already informed the user.
            return string.Empty;
        }

        string reason = await ViewModelService.AskReprintReasonAsync();
        // A null reason means the prompt was cancelled.
        if (reason == null)
            return "Réimpression annulée";

        bool isEmbedded = ViewModelService.SettingsService.UseEmbeddedPrinter;
        var action = SalesOrderMobileActionObject.ForDocument(
            last.SalesOrderId,
            user,
            machine,
            false,
            isEmbedded,
            null,
            null,
            reason);

        var result = await ViewModelService.SalesOrderService
            .PostSalesOrderMobileActionObjectApiAsync(action);

        // Either a failed call or missing data ends the reprint with the same message.
        if (!result.IsSuccess || result.Data == null)
            return "⚠ Réimpression impossible";

        // Imprimante embarquée : le serveur renvoie les lignes de ticket.
        if (isEmbedded)
        {
            var textItems = result.Data.ResultReceiptTextItems;
            if (textItems != null && textItems.Count > 0)
            {
                bool printed = await new ReceiptPrintWorkflow(textItems, Page, true).RunTask();
                return printed
                    ? $"Ticket {last.ReceiptNumber} imprimé"
                    : "⚠ Impression échouée";
            }
        }

        return $"Ticket {last.ReceiptNumber} envoyé à l'imprimante";
    }

    /// <summary>
    /// Windows from LastReceiptRules.SearchBegins are tried in order, all ending now. The first one
    /// that yields a sale wins, and a failed call throws so RunAsync reports it.
    /// </summary>
    async Task<SalesOrder> FindLastAsync(string machine)
    {
        DateTime until = BusinessContext.Current.ServerDateTimeNow;

        foreach (DateTime from in LastReceiptRules.SearchBegins(until))
        {
            var result = await ViewModelService.SalesOrderService
                .GetClosedSalesOrdersApiAsync(machine, from, until);
            if (!result.IsSuccess)
                throw new InvalidOperationException(result.ErrorMessage ?? "ventes terminées indisponibles");

            var last = LastReceiptRules.FindLast(result.Data);
            if (last != null)
                return last;
        }

        return null;
    }
}
