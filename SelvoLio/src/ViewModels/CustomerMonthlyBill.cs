/*
 * Builds one monthly bill from a customer's completed tickets. It checks that the customer has a
 * first address line, then loads the tickets through a BillGroupService taken from the service
 * provider. A multi-selection sheet lets the user untick tickets, and the selection and its total
 * are confirmed before the register is asked to create the bill group. The new bill is then passed
 * to BillHandover with the customer's billing e-mail. Each step can end the run with false, and
 * the sheet's callback is bridged to an awaitable task so the flow reads top to bottom.
 */
namespace SelvoLio.ViewModels;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

/// <summary>
/// A monthly bill of the selected customer: choose among the customer's closed tickets
/// and group them into one bill group, then hand the bill over (print or e-mail).
/// </summary>
public sealed class CustomerMonthlyBill
{
    /// <summary>
    /// The owning page supplies every service, the palette and the billing e-mail lookup.
    /// </summary>
    private readonly PosOrderViewModel page;

    public CustomerMonthlyBill(PosOrderViewModel page)
    {
        this.page = page;
    }

    private SelvoLio.Views.ViewModelService ViewModelService => this.page.ViewModelService;

    /// <summary>
    /// The service is resolved from the provider on every access rather than being held in a field.
    /// </summary>
    private BillGroupService BillGroups => this.ViewModelService.ServiceProvider.GetRequiredService<BillGroupService>();

    // The smart UI's current language.
    private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;

    /// <summary>True once the group exists; false = nothing was moved.</summary>
    public async Task<bool> RunAsync(CustomerLine line)
    {
        var title = French ? "FACTURER" : "INVOICE";
        // A customer without an address cannot be billed here.
        if (string.IsNullOrWhiteSpace(line.PrimaryAddressLine1))
        {
            await ShowAsync(title, French
                ? "CE CLIENT N'A PAS D'ADRESSE : COMPLETER L'ADRESSE (MODIFIER IDENTITE) AVANT DE FACTURER."
                : "THIS CUSTOMER HAS NO ADDRESS: COMPLETE THE ADDRESS (EDIT IDENTITY) BEFORE INVOICING.");
            return false;
        }
        // The billable tickets of the customer, oldest first.
        var ordersResult = await this.BillGroups.GetCustomerSalesOrdersAsync(new CustomerSalesOrderFilter
        {
            CustomerId = line.CustomerId, CashInStatus = ECashInStatus.Completed
        });
        // A null result, a failure or a success with null Data all show ReasonOf's text, which
        // falls back to a generic line when the register sent no message.
        if (ordersResult is not { IsSuccess: true } || ordersResult.Data is not { } data)
        {
            await ShowAsync(title, ReasonOf(ordersResult?.ErrorMessage));
            return false;
        }
        // OrderBy is stable, so tickets with the same closed date keep the order the service
        // returned.
        var orders = data
            .OrderBy(order => order.ClosedDate)
            .ToArray();
        if (orders.Length == 0)
        {
            await ShowAsync(title, French ? "AUCUN TICKET A FACTURER" : "NO TICKET TO INVOICE");
            return false;
        }

        // One sheet, every ticket pre-ticked; unticking leaves a ticket out.
        var items = orders
            .Select(order => new SelectableItem
            {
                Value = order.SalesOrderId.ToString(),
                Name = $"{order.ReceiptNumber}  ·  {order.ClosedDate:dd/MM/yyyy}",
                AdditionalInfo = SystemConfig.FormatAmount(order.TotalDue),
                IsSelected = true
            })
            .ToList();
        // RunContinuationsAsynchronously keeps the rest of RunAsync from running inline inside the
        // dialog's callback.
        var picked = new TaskCompletionSource<List<SelectableItem>?>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Called however the sheet ends; not accepted means nothing is billed.
        await this.ViewModelService.ShowMultiSelectionDialog(
            French ? "TICKETS A FACTURER (" + line.Login + ")" : "TICKETS TO INVOICE (" + line.Login + ")",
            French ? "CHOISIR LES TICKETS A FACTURER" : "CHOOSE THE TICKETS TO INVOICE",
            items, 1,
            (accepted, selected) =>
            {
                // TrySetResult ignores any later call, so only the first ending counts. Anything
                // but accepted == true, whether false or null, gives null.
                picked.TrySetResult(accepted == true ? selected : null);
            });
        // A null answer and an empty selection both end the run without a message.
        if (await picked.Task is not { Count: > 0 } kept)
            return false;

        // Each Value was written by Guid.ToString above, so Parse reads it back to the same
        // identifier.
        var ids = kept.Select(item => Guid.Parse(item.Value)).ToArray();
        // Filtering the loaded tickets keeps their date order, so the confirmation lists receipt
        // numbers oldest first. For example, tickets of 10.00, 15.50 and 4.50 show a total of
        // 30.00.
        var selectedOrders = orders.Where(order => ids.Contains(order.SalesOrderId)).ToArray();

        // Always confirm the selected tickets and their total.
        if (await this.ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning, title,
                French
                    ? "CONFIRMER LES TICKETS A FACTURER\n" + string.Join(", ", selectedOrders.Select(order => order.ReceiptNumber)) + "\nTOTAL : " + SystemConfig.FormatAmount(selectedOrders.Sum(order => order.TotalDue))
                    : "CONFIRM THE TICKETS TO INVOICE\n" + string.Join(", ", selectedOrders.Select(order => order.ReceiptNumber)) + "\nTOTAL: " + SystemConfig.FormatAmount(selectedOrders.Sum(order => order.TotalDue)),
                null, French ? "Facturer" : "Invoice", French ? "Annuler" : "Cancel",
                this.page.PosAppearanceConfig.General.Palette) is not true)
            return false;

        // One bill group for the selected tickets; the register checks the address and
        // the members itself.
        SalesOrder? bill = null;
        string? error = null;
        // Only the create call is guarded. An exception is logged with the class name, and its
        // message becomes the error.
        try
        {
            var result = await this.BillGroups.CreateBillGroupFromToBillAsync(CustomerAccountRules.BillGroup(
                ids,
                line.Login,
                this.ViewModelService.UserService.GetCurrentUserLogin(),
                this.ViewModelService.PosMachineService.GetCurrentPosMachineName()));
            // A success with null Data counts as a refusal and goes through ReasonOf.
            if (result is { IsSuccess: true, Data: { } created })
                bill = created;
            else
                error = ReasonOf(result?.ErrorMessage);
        }
        catch (Exception ex)
        {
            this.ViewModelService.Logger.LogError(ex, nameof(CustomerMonthlyBill));
            error = ex.Message;
        }
        if (bill is null)
        {
            await ShowAsync(title, error ?? string.Empty);
            return false;
        }
        // The created notice, then the bill is handed over (print or e-mail).
        await this.ViewModelService.ShowToastAsync(
            (French ? "Facture du mois " + bill.ActualNumber + " créée." : "Monthly invoice " + bill.ActualNumber + " created."), 3000);
        // The billing e-mail for the customer's login is awaited while the arguments are built,
        // before DeliverAsync starts. A null ActualNumber is passed as an empty string.
        await new BillHandover(this.page).DeliverAsync(
            bill.SalesOrderId, bill.ActualNumber ?? string.Empty,
            French ? "FACTURE DU MOIS" : "MONTHLY INVOICE",
            French ? "Facture du mois créée." : "Monthly invoice created.",
            await this.page.GetBillingEmailAsync(line.Login),
            this.ViewModelService.UserService.GetCurrentUserLogin(),
            this.ViewModelService.PosMachineService.GetCurrentPosMachineName());
        // The result does not depend on how the handover went.
        return true;
    }

    /// <summary>
    /// The method is static because it reads only the language; RefusalText receives the register's
    /// message, which may be null, and this generic fallback.
    /// </summary>
    private static string ReasonOf(string? message) =>
        Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(
            message, French ? "La caisse n'a pas confirmé l'opération." : "The register did not confirm the operation.");

    private Task ShowAsync(string title, string message) =>
        this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message, null, "OK");
}
