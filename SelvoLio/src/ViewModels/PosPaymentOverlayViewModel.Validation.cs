/*
 * Validates the payment just entered on the overlay. It decides whether a money-back screen is
 * shown, routes any overpayment to a credit note, a tip or change, and records change handed back
 * in partial mode. It then either sends the order once nothing remains due or resets the amount
 * entry for the next partial payment. Both methods treat the last line of
 * OpSalesOrder.SalesOrderPayments as the payment being handled. They share _PartialPayments and
 * _InitialPaymentIds. The second method undoes lines added since _InitialPaymentIds was filled
 * when the user backs out of split payments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Views;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex;
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.Services;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ViewModel du full-overlay de saisie des paiements.
    /// </summary>
    public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// totalPaymentValue is the amount entered and amountToPay the amount that was due. qty
        /// above 1 marks a multiplied multi-payment entry. Returns early without any effect when
        /// there is no order.
        /// </summary>
        public async Task ValidatePaymentAsync(decimal totalPaymentValue, decimal amountToPay, string additionalInfo, string paymentTypeCode, int qty)
        {
            OpSalesOrder opSalesOrder = OpSalesOrder;
            // Apart from the cash-automat exclusions, the overlay flag is set by overpayment, by a
            // partial entry that covers the balance, or by a non-negative order excess. A
            // cash-automat line only sets it when TotalExcessPayment is exactly 0.
            if (opSalesOrder != null && opSalesOrder.SalesOrder != null)
            {
                // Valider si le montant saisi est supérieur au montant à payer,
                // depuis le comptant rapide, ou en paiement partiel quand la saisie couvre le solde
                bool showMoneyBackOverlayIfIsCash = (totalPaymentValue > amountToPay && additionalInfo != SalesOrderPayment.OperationTypeCashAutomate)
                    || (IsPartialMode && totalPaymentValue >= amountToPay && additionalInfo != SalesOrderPayment.OperationTypeCashAutomate)
                    || (opSalesOrder.SalesOrder.TotalExcessPayment >= 0 && additionalInfo != SalesOrderPayment.OperationTypeCashAutomate)
                    || opSalesOrder.SalesOrder.TotalExcessPayment == 0;

                // En paiement partiel, l'overlay d'excès doit rester pour rendre la monnaie
                // uniquement sur les moyens de paiement qui encaissent physiquement
                // (pas sur les tickets restaurant, etc.).
                if (IsPartialMode && !ViewModelService.PaymentTypeService.CanMoneyBack(paymentTypeCode))
                {
                    // In partial mode a payment type that cannot give change never shows the
                    // overlay, even when it overpays.
                    showMoneyBackOverlayIfIsCash = false;
                }

                // Reference value used to compute the excess of the last line; it defaults to the
                // amount that was due.
                decimal salesOrderPaymentTotalPaymentValue = amountToPay;

                // Si en mode multi paiement on a multiplié, on ne prend que le total de la dernière ligne
                if (qty > 1 && opSalesOrder.SalesOrder.TotalExcessPayment > 0)
                {
                    // La commande doit passer si on est en multi-paiement
                    showMoneyBackOverlayIfIsCash = false;
                }

                if (showMoneyBackOverlayIfIsCash && qty > 1)
                {
                    // For a multiplied entry only the last line's total is compared, because the
                    // entered total covers several lines. If there is no line, the reference
                    // becomes 0.
                    salesOrderPaymentTotalPaymentValue = opSalesOrder.SalesOrderPayments.LastOrDefault()?.TotalValue ?? 0;
                }

                bool tipsVisible = ViewModelService.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration()?.SalesTypeOptions?.IsTipVisible ?? false;

                // Holds the line and excess that may be offered as a tip. It is only filled
                // outside partial mode on hosts with table gestures.
                SalesOrderPayment excessPaymentForTipsPayment = null;
                decimal excessValueForTips = 0m;
                // Snapshot taken before the auto-skip and credit-note steps clear the flag, so the
                // cash drawer still opens when the screen is skipped.
                bool showMoneyBackOverlayInitially = showMoneyBackOverlayIfIsCash;
                int countdownSeconds = 0;
                decimal excessPaymentCreditNoteValue = 0m;

                // Résout l'excès de règlement selon le moyen de paiement de la dernière ligne.
                if (showMoneyBackOverlayIfIsCash)
                {
                    var lastExcessPayment = opSalesOrder.SalesOrderPayments.LastOrDefault();
                    decimal lastExcessValue = 0m;
                    if (lastExcessPayment != null)
                    {
                        if (lastExcessPayment.InitialExcessValue.HasValue)
                        {
                            // A stored initial excess wins over recomputing it, so the excess
                            // stays stable when the line's value has since changed.
                            lastExcessValue = lastExcessPayment.InitialExcessValue.Value;
                        }
                        else
                        {
                            // For example, a 50.00 line against 42.30 due gives an excess of 7.70.
                            lastExcessValue = lastExcessPayment.TotalPaymentValue - salesOrderPaymentTotalPaymentValue;
                        }
                    }
                    // Payment types that can only settle overpayment by credit note get the whole
                    // excess converted. This does not apply in partial mode, where the excess is
                    // handled as change instead.
                    if (!IsPartialMode && lastExcessPayment != null && lastExcessValue > 0
                        && ExcessAllocation.IsCreditNoteOnly(lastExcessPayment.Type))
                    {
                        excessPaymentCreditNoteValue = lastExcessValue;
                    }
                    if (Views.PosHost.AppHost.HasTableGestures && !IsPartialMode
                        && lastExcessPayment != null && lastExcessValue > 0)
                    {
                        excessPaymentForTipsPayment = lastExcessPayment;
                        excessValueForTips = lastExcessValue;
                    }

                    var salesTypeOptionsSystemConfiguration = ViewModelService.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration()?.SalesTypeOptions;
                    bool isZeroMoneyBack = MoneyBackAutoValidation.IsZeroMoneyBack(lastExcessValue, lastExcessPayment?.Type);

                    // Auto-validation : décompte affiché dans l'overlay de rendu
                    int validSeconds = salesTypeOptionsSystemConfiguration?.AutoValidAfterMonneyBackZeroInS ?? 0;
                    // The countdown depends on whether the money back is zero for this payment
                    // type and on the configured delay. A missing configuration counts as 0
                    // seconds.
                    countdownSeconds = MoneyBackAutoValidation.CountdownSeconds(isZeroMoneyBack, validSeconds);

                    // When the screen is skipped, no user choice is collected, so a positive
                    // default tip is applied directly for the tip candidate.
                    if (MoneyBackAutoValidation.SkipsScreen(isZeroMoneyBack, validSeconds))
                    {
                        showMoneyBackOverlayIfIsCash = false;
                        if (excessPaymentForTipsPayment != null)
                        {
                            decimal defaultTipForBackOffice = ExcessAllocation.DefaultTip(excessValueForTips, ExcessAllocation.IsCardPayment(excessPaymentForTipsPayment.Type), tipsVisible);
                            if (defaultTipForBackOffice > 0)
                            {
                                ApplyExcessChoice(opSalesOrder, excessPaymentForTipsPayment, excessValueForTips, new MoneyBackOptions { Tip = defaultTipForBackOffice });
                            }
                        }
                    }
                }

                // Moyens de paiement sans rendu possible : l'excès est converti en avoir
                if (excessPaymentCreditNoteValue > 0)
                {
                    var excessPaymentForCreditNote = opSalesOrder.SalesOrderPayments.LastOrDefault();
                    if (excessPaymentForCreditNote != null)
                    {
                        // The credit note is applied before the overlay step and hides the
                        // overlay, so no change screen appears for these types.
                        ApplyExcessChoice(opSalesOrder, excessPaymentForCreditNote, excessPaymentCreditNoteValue, new MoneyBackOptions { EmitCreditNote = true });
                        showMoneyBackOverlayIfIsCash = false;
                    }
                }

                // Ouverture du tiroir-caisse sur un encaissement qui le demande
                if (showMoneyBackOverlayInitially && !PosReceiptDestination.IsPad
                    && CashDrawerAtPayment.ShouldOpen(opSalesOrder.SalesOrderPayments,
                        type => ViewModelService.PaymentTypeService.GetPaymentTypeByName(type)?.OpenCashDrawer ?? false))
                {
                    // Only a non-pad receipt destination can open the drawer, and only when
                    // ShouldOpen accepts the payment lines. The lookup treats an unknown payment
                    // type as not opening the drawer.
                    CashDrawerPulse.OpenAtPaymentAsync(ViewModelService);
                }

                // Stays null when no print option was offered, so the send step can tell "not
                // asked" from "declined".
                bool? manualReceiptPrinted = null;
                // Change owed on a partial payment. For example, 20.00 entered on a type that
                // gives change, with 15.00 due, gives 5.00. Otherwise it is 0.
                decimal partialMoneyBackValue = IsPartialMode && ViewModelService.PaymentTypeService.CanMoneyBack(paymentTypeCode) && totalPaymentValue > amountToPay
                    ? totalPaymentValue - amountToPay
                    : 0m;

                if (showMoneyBackOverlayIfIsCash)
                {
                    bool IsZero = opSalesOrder.SalesOrder.TotalExcessPayment >= 0;
                    // On a pad, the print option needs the order to be settled once the pending
                    // change is counted. Elsewhere it needs a non-negative excess outside partial
                    // mode. In both cases IsManualPadReceipt must also hold.
                    bool showPrintReceiptOption = (PosReceiptDestination.IsPad ? opSalesOrder.SalesOrder.TotalRemainDue + partialMoneyBackValue <= 0 : IsZero && !IsPartialMode) && IsManualPadReceipt(opSalesOrder.SalesOrder);

                    MoneyBackOptions moneyBackOptions;

                    // The full option set, with tip, credit note and account deposit choices, is
                    // built only for a tip candidate. Credit note and deposit also require a
                    // non-negative excess and the matching host feature.
                    if (excessPaymentForTipsPayment != null)
                    {
                        moneyBackOptions = new MoneyBackOptions
                        {
                            AutoValidateSeconds = countdownSeconds,
                            CanMoneyBack = ViewModelService.PaymentTypeService.CanMoneyBack(excessPaymentForTipsPayment.Type),
                            IsTipVisible = tipsVisible,
                            CanEmitCreditNote = IsZero && Views.PosHost.AppHost.HasGiftCardsAndCreditNotes,
                            CanDepositOnAccount = IsZero && Views.PosHost.AppHost.HasBillLater && CanDepositOnCustomerAccount(opSalesOrder.SalesOrder),
                            DefaultTip = ExcessAllocation.DefaultTip(excessValueForTips, ExcessAllocation.IsCardPayment(excessPaymentForTipsPayment.Type), tipsVisible),
                            CanPrintReceipt = showPrintReceiptOption
                        };
                    }
                    else if (showPrintReceiptOption || countdownSeconds > 0)
                    {
                        moneyBackOptions = new MoneyBackOptions { CanMoneyBack = true, CanPrintReceipt = showPrintReceiptOption, AutoValidateSeconds = countdownSeconds };
                    }
                    else
                    {
                        // With no tip candidate, print option or countdown, the overlay gets no
                        // options.
                        moneyBackOptions = null;
                    }
                    var result = await ViewModelService.ShowSalesOrderPaymentMoneyBackOverlayAsync(
                        opSalesOrder.SalesOrder,
                        opSalesOrder.SalesOrderPayments.LastOrDefault(),
                        salesOrderPaymentTotalPaymentValue,
                        IsZero,
                        ColorPalette,
                        moneyBackOptions);

                    // A rejected overlay removes the last line from both the partial list and the
                    // order, then ends the payment without sending.
                    if (!result)
                    {
                        // Supprimer le dernier paiement
                        var paymentToDelete = opSalesOrder.SalesOrderPayments.LastOrDefault();
                        if (paymentToDelete != null)
                        {
                            _PartialPayments.Remove(paymentToDelete);
                            DeleteSalesOrderPayment(paymentToDelete, true);
                        }

                        EndPayment();
                        return;
                    }
                    else
                    {
                        if (showPrintReceiptOption)
                        {
                            // The choice is read back from the options object, which the overlay
                            // fills in.
                            manualReceiptPrinted = moneyBackOptions?.PrintReceipt == true;
                        }

                        // Appliquer le choix d'affectation de l'excès
                        if (excessPaymentForTipsPayment != null && moneyBackOptions != null)
                        {
                            // The user's allocation, such as tip, credit note or deposit, is
                            // applied to the tip candidate line using the computed excess.
                            ApplyExcessChoice(opSalesOrder, excessPaymentForTipsPayment, excessValueForTips, moneyBackOptions);
                        }

                        moneyBackOptions = null;
                    }
                }

                // Enregistrer la monnaie rendue au client
                if (partialMoneyBackValue > 0)
                {
                    // Change is recorded as a negative cash line with the money-back operation
                    // type. It is also tracked in _PartialPayments so it is removed along with the
                    // other partial lines.
                    ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(
                        opSalesOrder,
                        "ESP",
                        -partialMoneyBackValue,
                        SalesOrderPayment.OperationTypeMonneyBack,
                        null);
                    _PartialPayments.Add(opSalesOrder.SalesOrderPayments.Last());

                    // Mettre à jour le SalesOrder avec le nouveau montant reçu
                    opSalesOrder.SalesOrder.TotalPaymentReceived = opSalesOrder.SalesOrderPayments.Where(p => !p.IsCancelled).Sum(p => p.TotalKeptValue);
                    // The amount received is rebuilt from the kept values of all non-cancelled
                    // lines, so the new negative line lowers it.
                    TotalReceived = opSalesOrder.SalesOrder.TotalPaymentReceived;
                }

                // Validation de la commande
                SalesOrder = opSalesOrder.SalesOrder;

                // Refresh de la liste des paiements
                RefreshSalesOrderPayments();

                // A zero or negative remaining due sends the order, passing on the receipt choice.
                // Otherwise the entry field is reset to the remaining amount.
                if (opSalesOrder.SalesOrder.TotalRemainDue <= 0)
                {
                    await SalesOrderSendAfterPayment(true, true, string.Empty, true, manualReceiptPrinted);
                }
                else
                {
                    // Paiement partiel : on laisse le MVVM reconstruire le montant par défaut.
                    _DefaultAmountText = AmountText(RemainingDue);
                    AmountEntryText = _DefaultAmountText;
                    EndPayment();
                }
            }
        }
        /// <summary>
        /// Returns true when no lines were added or the added lines were deleted. Returns false
        /// when leaving must be refused or the user declines.
        /// </summary>
        private async Task<bool> HandleSplitPaymentsBackArrowAsync()
        {
            // Only non-cancelled lines absent from _InitialPaymentIds are considered, so payments
            // present before this session are never deleted here.
            var lines = OpSalesOrder?.SalesOrderPayments?
                .Where(p => !p.IsCancelled && !_InitialPaymentIds.Contains(p.SalesOrderPaymentId))
                .ToList() ?? new List<SalesOrderPayment>();

            if (lines.Count == 0)
                return true;

            bool frenchLanguage = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

            // A single terminal or undeletable line blocks the whole abandon, so no line is
            // deleted before the refusal.
            if (lines.Any(p => IsTerminalPayment(p) || IsUndeletablePayment(p)))
            {
                // Les règlements ont déjà été validés côté serveur : leur effacement
                // serait forcément refusé, pas d'abandon possible.
                ViewModelService.ShowPopupAsync(frenchLanguage
                    ? "Des règlements ont été validés, vous devez valider l'encaissement"
                    : "Payments have been validated, you must complete the payment");
                return false;
            }

            // Only an explicit true from the dialog counts as confirmation; a null result is
            // treated as no.
            bool confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Confirm,
                frenchLanguage ? "ATTENTION" : "WARNING",
                frenchLanguage
                    ? "Des règlements ont été saisis.\n'Abandonner' supprimera tous les règlements saisis.\nVoulez-vous vraiment abandonner les règlements ?"
                    : "Payments have been entered.\n'Abandon' will delete all the payments entered.\nDo you really want to abandon the payments?",
                null,
                frenchLanguage ? "OUI" : "YES",
                frenchLanguage ? "NON" : "NO",
                ColorPalette) == true;

            if (!confirmed)
                return false;

            foreach (var paymentToDelete in lines)
            {
                // Each added line is deleted with the same flag used when a rejected overlay drops
                // the last line.
                DeleteSalesOrderPayment(paymentToDelete, true);
            }
            return true;
        }
    }
}
