/*
 * Groups small helpers for the payment overlay. The poll and cancel wrappers send cash automate
 * operation ids to the sales order service. Payment type lookups go through the payment type
 * service. The sync workflow factory passes this view model into the workflow. The terminal helper
 * asks the operator to confirm an overpayment before it is accepted.
 */
using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Services;
using System;
using System.Threading.Tasks;
using Brimera.Objects.Api.Universal.Payloads;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// A payment counts as new only if it is not cancelled and its id was absent from the initial
    /// id set.
    /// </summary>
    private bool IsNewActivePayment(SalesOrderPayment p) => !p.IsCancelled && !_InitialPaymentIds.Contains(p.SalesOrderPaymentId);

    private Task<ApiResult<CashAutomateOperation>> PollCashAutomate(string id) => ViewModelService.SalesOrderService.PollCashAutomateAsync(id);

    private Task<ApiResult<CashAutomateOperation>> CancelCashAutomate(string id) => ViewModelService.SalesOrderService.CancelCashAutomateAsync(id);

    /// <summary>
    /// An unknown payment type name yields false.
    /// </summary>
    private bool OpensCashDrawer(string type) => (ViewModelService.PaymentTypeService.GetPaymentTypeByName(type)?.OpenCashDrawer) ?? false;

    private CashInSyncSalesOrderToServerWorkflow CreateSyncWorkflow(
        OpSalesOrder sentOrder,
        bool printReceipt,
        bool printCBTransaction,
        string? sharedPrinterId,
        bool useDirectSync)
    {
        // The merge mode comes from the sent order itself.
        return new CashInSyncSalesOrderToServerWorkflow(sentOrder, sentOrder.MergeMode, printReceipt, printCBTransaction, sharedPrinterId, this, useDirectSync);
    }

    private async Task<(bool Handled, decimal? RemainderAmount)> handleAutomaticTermPayment(decimal paymentValue, decimal amountToPay, string paymentTypeCode)
    {
        // Example: paying 50.00 against 42.30 gives 7.70 excess, so the dialog shows; an exact or
        // short payment returns (false, null) without prompting.
        var discount = paymentValue - amountToPay;
        if (discount > 0)
        {
            // Falls back to the raw code when no payment type matches it.
            var typeLabel = ViewModelService.PaymentTypeService.GetPaymentTypeByCode(paymentTypeCode)?.Label ?? paymentTypeCode;
            var overpayConfirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                $"EXCÉDENT DE {Brimera.ApplicationObjects.SystemConfig.FormatAmount(discount)}.",
                $"LA MONNAIE NE SERA PAS RENDUE.\nCONFIRMER LE PAIEMENT DE {Brimera.ApplicationObjects.SystemConfig.FormatAmount(paymentValue)} {typeLabel} SUR {Brimera.ApplicationObjects.SystemConfig.FormatAmount(amountToPay)}?",
                null, "CONFIRMER", "ANNULER", this.ColorPalette) is true;

            // Both outcomes report Handled; only a confirmed dialog returns the excess, and a
            // dismissed dialog counts as declined.
            return overpayConfirmed is false
                ? (true, null)
                : (true, discount);
        }
        return (false, null);
    }
}
