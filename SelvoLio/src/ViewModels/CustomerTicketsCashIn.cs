/*
 * Settles, in one register transaction, a set of tickets a customer left on account. RunAsync
 * loads the customer's orders with CustomerAccount cash-in status through BillGroupService, keeps
 * those with a positive remaining amount, oldest first, and lets the cashier untick any of them.
 * The remaining amounts of the ticked orders are summed, then an account payment method and a
 * confirmation are asked. A single CustomerTransactionRequest sends the ids, the total and the
 * method. Any failure or cancel returns false; on success the receipt of the settling order is
 * offered before returning true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

/// <summary>
/// Settles tickets left on a customer's account.
/// </summary>
public sealed class CustomerTicketsCashIn
{
    /// <summary>
    /// Set once in the constructor; supplies the services and the palette of the confirmation box.
    /// </summary>
    PosOrderViewModel page;

    /// <summary>
    /// Binds to the POS page the call is made from, so every dialog (choice, payment
    /// keypad) it opens belongs to that page.
    /// </summary>
    public CustomerTicketsCashIn(PosOrderViewModel page)
    {
        this.page = page;
    }

    ViewModelService ViewModelService => page.ViewModelService;

    /// <summary>
    /// Resolved from the service provider on each access rather than held in a field.
    /// </summary>
    BillGroupService BillGroups => ViewModelService.ServiceProvider.GetRequiredService<BillGroupService>();

    static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    /// <summary>
    /// Runs the whole flow for the chosen customer: list the tickets left on the
    /// account, let the cashier pick which ones, pick the payment method, confirm,
    /// then ask the register to settle them. Returns true once the register has
    /// actually settled them.
    /// </summary>
    public async Task<bool> RunAsync(CustomerLine line)
    {
        var title = French ? "ENCAISSER DES TICKETS" : "CASH IN TICKETS";

        // The register filters by status and customer; the positive-remaining check is applied
        // locally afterwards.
        var webResult = await BillGroups.GetCustomerSalesOrdersAsync(new CustomerSalesOrderFilter
        {
            CashInStatus = ECashInStatus.CustomerAccount,
            CustomerId = line.CustomerId,
            WithNegativesSalesOrders = false,
            WithToBillWithBill = true
        });

        if (webResult == null || !webResult.IsSuccess || webResult.Data == null)
        {
            await ShowAsync(title, ReasonOf(webResult?.ErrorMessage));
            return false;
        }

        // Fully paid tickets (remaining zero or less) are dropped, and ordering by ClosedDate
        // lists the oldest first.
        var orders = webResult.Data
            .Where(order => CustomerSaleRules.TicketRemaining(order) > 0)
            .OrderBy(order => order.ClosedDate)
            .ToArray();

        if (orders.Length == 0)
        {
            await ShowAsync(title, French ? "AUCUN TICKET A ENCAISSER" : "NO TICKET TO CASH IN");
            return false;
        }

        // Every ticket starts ticked, so accepting at once settles them all; Value holds the order
        // id as text for parsing back.
        var selectable = orders.Select(order => new SelectableItem
        {
            Value = order.SalesOrderId.ToString(),
            Name = $"{order.ReceiptNumber}  ·  {order.ClosedDate:dd/MM/yyyy}",
            AdditionalInfo = SystemConfig.FormatAmount(CustomerSaleRules.TicketRemaining(order)),
            IsSelected = true
        }).ToList();

        // The dialog reports through a callback, so this source turns it into an awaitable result;
        // TrySetResult ignores any later call, and RunContinuationsAsynchronously keeps the rest
        // of this method off the callback's stack.
        var picked = new TaskCompletionSource<List<SelectableItem>>(TaskCreationOptions.RunContinuationsAsynchronously);
        await ViewModelService.ShowMultiSelectionDialog(
            French ? "CHOISIR LES TICKETS A ENCAISSER" : "CHOOSE THE TICKETS TO CASH IN",
            line.Login,
            selectable,
            1,
            (accepted, selected) => picked.TrySetResult(accepted == true ? selected : null));

        var chosen = await picked.Task;
        // A refused dialog gives null, and an accepted one with nothing ticked also ends the flow
        // here.
        if (chosen == null || chosen.Count == 0)
        {
            return false;
        }

        // Values were built from SalesOrderId, so they parse back to the same ids, which also go
        // unchanged into the request.
        var ids = chosen.Select(item => Guid.Parse(item.Value)).ToArray();
        var selectedOrders = orders.Where(order => ids.Contains(order.SalesOrderId)).ToArray();
        // The total is the sum of what is left on each chosen ticket: two tickets with 12.50 and
        // 7.50 remaining give 20.00, the TransactionValue sent.
        var total = selectedOrders.Sum(CustomerSaleRules.TicketRemaining);

        // Only payment types that CustomerAccountRules accepts as account modes are offered.
        var choices = ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true)
            .Where(type => CustomerAccountRules.IsAccountMode(type.Type))
            .Select(type => new ChoiceItem { Name = type.Label, Value = type.Type })
            .ToArray();

        if (choices.Length == 0)
        {
            await ShowAsync(title, French ? "Aucun mode de règlement configuré." : "No payment method configured.");
            return false;
        }

        var paymentChoice = await ViewModelService.AskChoiceAsync(
            French ? "CHOISIR LE MODE DE REGLEMENT" : "CHOOSE THE PAYMENT METHOD",
            $"{selectedOrders.Length} {(French ? "TICKET(S)" : "TICKET(S)")}  ·  {SystemConfig.FormatAmount(total)}",
            null, choices);

        // The chosen Value is the payment type code; a missing or non-string value ends the flow.
        if (paymentChoice?.Value is not string paymentType)
        {
            return false;
        }

        // The receipt numbers are listed so the cashier sees exactly which tickets will be
        // settled.
        var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Confirm,
            title,
            French
                ? $"ENCAISSER {SystemConfig.FormatAmount(total)} {paymentChoice.Name} POUR {selectedOrders.Length} TICKET(S) DU COMPTE {line.Login} ?\n{string.Join(", ", selectedOrders.Select(order => order.ReceiptNumber))}"
                : $"CASH IN {SystemConfig.FormatAmount(total)} {paymentChoice.Name} FOR {selectedOrders.Length} TICKET(S) OF ACCOUNT {line.Login}?\n{string.Join(", ", selectedOrders.Select(order => order.ReceiptNumber))}",
            null,
            French ? "Oui" : "Yes",
            French ? "Non" : "No",
            page.PosAppearanceConfig.General.Palette);
        if (confirmed != true)
        {
            return false;
        }

        // done is set only on a full success; otherwise error carries either the register's reason
        // or the exception message.
        CustomerTransactionResult done = null;
        string error = null;
        try
        {
            var request = new CustomerTransactionRequest
            {
                CustomerId = line.CustomerId,
                AffectedSalesOrderIds = ids,
                TransactionType = 2,
                TransactionValue = total,
                TransactionPaymentType = paymentType,
                AdditionnalInfo = SalesOrderPayment.AdditionalInfo_MonneyToAccount,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName()
            };

            // The whole selection goes in one request rather than one call per ticket.
            var webResult2 = await ViewModelService.CustomerAccountService.ExecuteSalesOrderTransactionAsync(request);

            if (webResult2 != null && webResult2.IsSuccess && webResult2.Data != null)
            {
                done = webResult2.Data;
            }
            else
            {
                error = ReasonOf(webResult2?.ErrorMessage);
            }
        }
        catch (Exception exception)
        {
            // The exception is logged under the class name, and its message is shown to the
            // cashier.
            ViewModelService.Logger.LogError(exception, nameof(CustomerTicketsCashIn));
            error = exception.Message;
        }

        if (done == null)
        {
            // A null reason is replaced by an empty text so the box still opens.
            await ShowAsync(title, error ?? string.Empty);
            return false;
        }

        // Offers the receipt of the settling order the register returns.
        if (done.SalesOrder is { } salesOrder)
        {
            // The receipt offer runs after the settlement is done, so its outcome does not change
            // the true returned below.
            await new CustomerAccountReceipt(page).OfferAsync(title, salesOrder.SalesOrderId);
        }

        return true;
    }

    /// <summary>
    /// The cashier-facing reason of a failure, for this flow's French/English strings:
    /// the register's message when it sent one, else a neutral placeholder.
    /// </summary>
    static string ReasonOf(string message)
    {
        // Serves both the loading failure and the settlement failure of this flow.
        return Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(message,
            French ? "La caisse n'a pas confirmé l'opération." : "The register did not confirm the operation.");
    }

    Task ShowAsync(string title, string message)
    {
        // The overlay's answer is discarded; callers only wait for it to close.
        return ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message);
    }
}
