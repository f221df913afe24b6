/*
 * Routes a payment type code chosen in the POS payment overlay to the flow that handles it.
 * ProcessPaymentTypeAsync runs its guards first: an empty code, a payment already running, an
 * on-account code the register forbids, or a failed cash-in rights check. It then calls
 * BeginPayment and works out the remaining amount and the entered value. Card codes go to the card
 * terminal overlay when the terminal settings allow it. Other codes go to barcode reading, numeric
 * entry, cash automates, hotel transfers or a plain AddPaymentAsync, and some branches call
 * EndPayment when no payment is recorded.
 */
namespace SelvoLio.ViewModels;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Brimera.CarreWebComponents.BackOffice;
using Brimera.Objects;
using Brimera.ApplicationObjects;

using SelvoLio.Views;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.Maui.Graphics;

/// <summary>
/// Intègre le logigrame des caisses avec tout les moyens de règlements (logigramme et logigramme overlay PlusPos)
/// </summary>
public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    public async Task ProcessPaymentTypeAsync(string paymentType)
    {
        // IsPaymentExecuting is checked before BeginPayment further down, so a second tap while a
        // payment is still running is ignored.
        if(string.IsNullOrEmpty(paymentType) || this.IsPaymentExecuting)
        {
            return;
        }

        // Mise en compte désactivée par le paramétrage caisse : pas d'action, message d'information.
        if(!this.OnAccountAllowed && (paymentType == "CL" || paymentType == "A FACTURER"))
        {
            // The message is in French when the app language is French and in English for any
            // other language.
            bool isFr = BusinessContext.Current.CurrentLanguage == EAppLanguage.FrenchLanguage;
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, this.Title, isFr ? "La caisse n'autorise pas la mise en compte de cette commande." : "The register does not allow this order to be put on account.", null, "OK", null, this.ColorPalette);
            return;
        }

        // On contrôle les droits avant de débuter tout paiement
        if(! await SecurityCheckWorkflow.ForCashIn(this, this._SalesOrder).RunAsync())
        {
            // A refused rights check returns before BeginPayment, so no payment has been started
            // and EndPayment is not needed.
            return;
        }

        this.BeginPayment();
        this.AreOtherPaymentTypesVisible = false;
        this.NumberInEdition = false;

        // A partial amount takes priority when it is set. Otherwise the remaining amount is due
        // minus received, for example 50.00 - 20.00 = 30.00. With no order, both terms are 0 and
        // the remaining amount is 0.
        decimal amountRest = this._PartialAmountToPay ?? ((this._SalesOrder?.TotalDueWithTax ?? 0) - (this._SalesOrder?.TotalPaymentReceived ?? 0));
        decimal dValue = this.GetValue();
        PaymentTypeOptions ? ptOptions = this.ViewModelService.SystemConfigurationStateService.GetPaymentTypeOptionsConfiguration()?.PaymentTypeOptions;
        TpeOptions? tpeOptions = this.ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration()?.Options;
        bool useLocalNepting = tpeOptions?.UseLocalNepting ?? false;
                
        bool sendingPossible;
        // Each card code reads its own setting for sending the amount to the terminal. Non-card
        // codes never send.
        switch (paymentType)
        {
            case "CB":
            case "CB AUTO":
            case "CB BORNE":
            case "CB CLESS":
                sendingPossible = ptOptions?.SendAmountCBToTpe ?? false;
                break;
            case "CB CRT":
                sendingPossible = ptOptions?.SendAmountCB_CRTToTpe ?? false;
                break;
            case "AMEX":
                sendingPossible = ptOptions?.SendAmountAMEXToTpe ?? false;
                break;
            default: 
                sendingPossible = false; 
                break;
        }
        // The terminal is used only for a TPE code with a positive value and an active TPE
        // configuration. Local Nepting skips the per-card send settings. Without it, both the
        // machine's Tpe flag and sendingPossible must be true. A card code that fails this test,
        // for example with a value of 0, falls through to the final else.
        if(PaymentType.IsTPEType(paymentType) && dValue > 0 && (tpeOptions?.IsActive == true) && (useLocalNepting || ((this.CurrentPosMachine?.Tpe ?? false) & sendingPossible)))
        {
            // The completion source turns the overlay callback into something that can be awaited.
            // TrySetResult keeps only the first result if the callback fires more than once.
            TaskCompletionSource<(bool?, string?, bool, string?)> terminalResult = new();
            await this.ViewModelService.ShowCreditCardTransactionOverlayAsync(dValue, paymentType, (result, cardIssuerCode, isCtls, refundInPrison) =>
            {
                terminalResult.TrySetResult((result, cardIssuerCode, isCtls, refundInPrison));
            },
            this.ColorPalette);
            // This awaits the callback result, not the call that shows the overlay.
            var (operationResult, cardType, isCtlsCard, refoundInPrison) = await terminalResult.Task;

            // Only true records the card payment. False or null shows the panel again and ends the
            // payment with nothing added.
            if (operationResult == true)
            {
                await this.AddPaymentAsync(paymentType, dValue, amountRest, null, true, null, 1, cardType, refoundInPrison, isCtlsCard);
            }
            else
            {
                this.IsDisplayed = true;
                this.EndPayment();
            }
        }
        else if (paymentType == "AVOIR")
        {
            this.IsDisplayed = true;

            // On cherche à encaisser un avoir : se fait par une validation standard                   
            if (dValue < 0)
            {
                // A negative value records the emission of a credit note.
                await this.AddPaymentAsync(paymentType, dValue, amountRest, SalesOrderPayment.OperationTypeEmitCreditNote);
            }
            else
            {
                if(this.ViewModelService.SystemConfigurationStateService.GetPaymentTypeOptionsConfiguration().PaymentTypeOptions.CreditNote_PrintVoucher)
                {
                    await this.ReadPaymentBarcodeAsync("ENTRER LE CODE BARRE AVOIR", amountRest);
                }
                else
                {
                    // On echancie manuellement  :force usage d'un avoir en modifiant les produits puis validation
                    TaskCompletionSource<(bool?, decimal?)> numericResult = new();
                    // The numeric overlay result is bridged the same way as the terminal result.
                    await this.ViewModelService.ShowNumericOverlayAsync("ENTRER OU CONFIRMER LA VALEUR " + paymentType, string.Empty, (result, value) => { numericResult.TrySetResult((result, (decimal?)value)); });
                    var (numOperationResult, numValue) = await numericResult.Task;

                    if (numOperationResult == true)
                    {
                        // Rounding is to two decimals away from zero, so 12.345 gives 12.35 and
                        // -12.345 gives -12.35. A null value becomes 0.
                        decimal value = Math.Round(numValue.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero);

                        // On ajoute un règlement fictif d'avoir
                        await this.AddPaymentAsync(paymentType, value, amountRest, SalesOrderPayment.OperationTypeAcceptCreditNote);
                    }
                    else
                    {
                        // Cancelling the numeric entry ends the payment without adding anything.
                        this.EndPayment();
                    }
                }
            }
        }
        else if (paymentType == "CARTE KDO")
        {
            this.IsDisplayed = true;
            await this.ReadPaymentBarcodeAsync("ENTRER LE CODE BARRE CARTE CADEAU", amountRest);
        }
        else if (paymentType == "CL")
        {
            // No payment is recorded for this code; the payment is simply ended.
            this.IsDisplayed = true;
            // Mise en compte extérieure au panel d'encaissement et mode minimaliste du panel pour les encaissements
            this.EndPayment();
        }
        else if(paymentType == "A FACTURER")
        {
            // As with CL, this code records no payment and only ends the payment.
            this.IsDisplayed = true;
            // Mise en compte pour facturation extérieure au panel d'encaissement et mode minimaliste du panel pour les encaissements
            this.EndPayment();
        }
        else if(paymentType == "ESP")
        {
            // On gère les rendus de monnaie si la valeur est négative (que si le mode d'encaissement est bien ESP)
            if(dValue < 0 && this.SalesOrderPayments.Count > 0)
            {
                // A negative cash value counts as money back only when payments already exist.
                // With no payments, a negative value goes to the else branch as an ordinary
                // payment.
                await this.AddPaymentAsync(paymentType, dValue, amountRest, SalesOrderPayment.OperationTypeMonneyBack);
            }
            else
            {
                 // Affichage du montant restant dans le panel de reglement d'une borne pax
                decimal amountRemainingPaid = this.TotalReceived + dValue;
                // Example: AmountDue 30, TotalReceived 10 and dValue 25 give 35, which is more
                // than 30. The Pax display then shows 5 as change when it is available.
                if( 
                    amountRemainingPaid > this.AmountDue && Brimera.TechnicalServices.PaxCustomerDisplay.IsAvailable)
                {
                    Brimera.TechnicalServices.PaxCustomerDisplay.ShowPaid(_SalesOrder?.SalesOrderId ?? Guid.Empty, amountRemainingPaid - this.AmountDue, SystemConfig.FormatAmount(this.AmountDue), SystemConfig.FormatAmount(amountRemainingPaid), SystemConfig.FormatAmount(amountRemainingPaid - this.AmountDue));
                }

                // On ajoute un règlement d'un montant donnée
                await this.AddPaymentAsync(paymentType, dValue, amountRest, null);
            }
        }
        else if(paymentType == "ESP AUTO")
        {
            this.IsDisplayed = true;
            // Bill acceptor and PayDesk use the same helper and differ only in the automate kind
            // passed.
            await this.PayWithCashAutomateAsync(Brimera.Objects.Api.Universal.Payloads.ECashAutomateKind.CashAutomateKindBillAcceptor, dValue, amountRest);
        }
        else if(paymentType == "PAYDESK")
        {
            this.IsDisplayed = true;
            await this.PayWithCashAutomateAsync(Brimera.Objects.Api.Universal.Payloads.ECashAutomateKind.CashAutomateKindPayDesk, dValue, amountRest);
        }
        else if(paymentType == "TF HOTEL")
        {
            this.IsDisplayed = true;
            await this.DoTransferToHotel(amountRest);
        }
        else if(paymentType == "SOS HOTEL")
        {
            this.IsDisplayed = true;
            await this.ProcessHotelTransferSosAsync(amountRest);
        }
        // Les autres types de règlements
        else
        {
            // This covers every other code, including card codes that did not meet the terminal
            // conditions above.
            await this.AddPaymentAsync(paymentType, dValue, amountRest, null);
        }
    }
}
