using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Maui.Audio;
using Brimera.Objects.Pos;
using Brimera.Infrastructure;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    private async Task CheckGiftCard(Action<bool, decimal?> callback, string barCode, decimal amountToPay)
    {
        IsBusy = true;
        BusyMessage = "Traitement...";

        var giftCardResult = await ViewModelService.GiftCardService.GetGiftCardSalesOrderDetails(
                new GiftCardSalesOrderDetailFilter() { BarCode = barCode });

        var giftCardSalesOrderDetails = giftCardResult.Data;
        IsBusy = false;
        // Data is read before checking success; on failure it is ignored and the callback gets
        // false.
        if (!giftCardResult.IsSuccess)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                "ERREUR", "IMPOSSIBLE DE VÉRIFIER LA CARTE CADEAU", string.Empty,
                "OK", null, ColorPalette);

            callback.Invoke(false, null);
        }
        else
        {
            // Null and empty results both mean the card was not found.
            if (giftCardSalesOrderDetails != null && giftCardSalesOrderDetails.Length != 0)
            {
                // More than one matching record is treated as an invalid card rather than choosing
                // one.
                if (giftCardSalesOrderDetails.Length == 1)
                {
                    var giftCardSalesOrderDetail = giftCardSalesOrderDetails[0];

                    if (giftCardSalesOrderDetail.OverallStatus
                                                == EGiftCardSalesOrderDetailStatus.Validated)
                    {
                        // Mode partiel : aucun surplus possible (pas de rendu argent)
                        var giftCardSurplus = IsPartialMode
                            ? decimal.Zero
                            : ExcessAllocation.GiftCardSurplus(giftCardSalesOrderDetail.ExtendValue ?? 0, amountToPay);
                        var giftCardSurplusWarning = giftCardSurplus > decimal.Zero
                            ? "\n" + ExcessAllocation.GiftCardSurplusWarning(
                                SystemConfig.FormatAmount(amountToPay), SystemConfig.FormatAmount(giftCardSurplus),
                                BusinessContext.Current.CurrentLanguage == EAppLanguage.French)
                            : string.Empty;

                        var question =
                            $"UTILISER LA CARTE CADEAU VALIDE?\nMONTANT = " +
                            $"{SystemConfig.FormatAmount(giftCardSalesOrderDetail.ExtendValue ?? 0)}." +
                            $"{giftCardSurplusWarning}" +
                            $"\nN° TRANSACTION : {giftCardSalesOrderDetail.ReceiptNumber}." +
                            $"\nVÉRIFIER LA CORRESPONDANCE DU N° DE TRANSACTION SVP.";

                        var confirm = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                            "INFORMATION", question, string.Empty,
                            "CONFIRMER", "ANNULER", ColorPalette);

                        // Compared with true because the dialog result may be null; dismissing
                        // counts as a refusal.
                        if (confirm == true)
                        {
                            // The full card value is handed back, not the amount to pay; limiting
                            // any surplus is left to the caller.
                            callback.Invoke(true, giftCardSalesOrderDetail.ExtendValue);
                        }
                        else
                        {
                            callback.Invoke(false, null);
                        }
                    }
                    else if (giftCardSalesOrderDetail.OverallStatus
                        == EGiftCardSalesOrderDetailStatus.ValidateCanceled)
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                            "INFORMATION", "CARTE CADEAU ANNULÉE", string.Empty, "OK", null, ColorPalette);

                        callback.Invoke(false, null);
                    }
                    else if (giftCardSalesOrderDetail.OverallStatus
                        == EGiftCardSalesOrderDetailStatus.Invalide)
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                            "INFORMATION", "CARTE CADEAU INVALIDÉE", string.Empty, "OK", null, ColorPalette);

                        callback.Invoke(false, null);
                    }
                    else if (giftCardSalesOrderDetail.OverallStatus
                        == EGiftCardSalesOrderDetailStatus.Obsolete)
                    {
                        // Without an end date the message ends with an empty date.
                        var obsolateDate = "";

                        if (giftCardSalesOrderDetail.ExtendEndDate.HasValue)
                        {
                            obsolateDate = giftCardSalesOrderDetail.ExtendEndDate.Value.ToString("dddd dd MMMM yyyy");
                        }

                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                            "INFORMATION", "CARTE CADEAU OBSOLETE DEPUIS LE :\n" + obsolateDate,
                            string.Empty, "OK", null, ColorPalette);

                        callback.Invoke(false, null);
                    }
                    else if (giftCardSalesOrderDetail.OverallStatus
                        == EGiftCardSalesOrderDetailStatus.Use)
                    {
                        var useDate = "";

                        if (giftCardSalesOrderDetail.ExtendClosedDate.HasValue)
                        {
                            useDate = giftCardSalesOrderDetail.ExtendClosedDate.Value.ToString("dddd dd MMMM yyyy HH:mm:ss");
                        }

                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                            "INFORMATION", "CARTE CADEAU UTILISÉE LE :\n" + useDate,
                            string.Empty, "OK", null, ColorPalette);

                        callback.Invoke(false, null);
                    }
                    else
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                            "INFORMATION", "CARTE CADEAU DANS UN ÉTAT INCONNU", string.Empty,
                            "OK", null, ColorPalette);

                        callback.Invoke(false, null);
                    }
                }
                else
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                        "INFORMATION", "CARTE CADEAU INVALIDE", string.Empty, "OK", null, ColorPalette);

                    callback.Invoke(false, null);
                }
            }
            else
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                    "INFORMATION", "CARTE CADEAU INTROUVABLE", string.Empty, "OK", null, ColorPalette);

                callback.Invoke(false, null);
            }
        }
    }

    private Task<bool?> ShowPartialPaymentErrorAsync(string message)
        => ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "PAIEMENT PARTIEL", message);

    private async Task<(bool result, decimal? excessValue)> CheckExcessPaymentAsync(string paymentTypeCode, decimal paymentValue, decimal amountToPay)
    {
        // Mode partiel actif : on refuse les paiements qui generent un excédent
        // (rendu d'argent / remboursement liste / pourboire ou caution carte cadeau).
        if (IsPartialMode)
        {
            var isCash          = PaymentType.IsCashType(paymentTypeCode);
            var isExcessAllowed = false; // pas d'excédent autorisé en mode partiel

            // 1️⃣ Règle métier : argent / remboursement listé non autorisé
            if (paymentValue > amountToPay && !isExcessAllowed)
            {
                await ShowPartialPaymentErrorAsync("Saisie supérieure au montant à régler.");
                return (false, null);
            }

            // 2️⃣ Règle technique supplémentaire : cash doit être compté
            if (isCash && paymentValue >= amountToPay && !PosContext.AddOrderCashAllowed)
            {
                await ShowPartialPaymentErrorAsync("L'espèce doit être comptée (mode partiel activé).");
                return (false, null);
            }
        }


        // Outside partial mode any value passes through unchanged.
        return (true, paymentValue);
    }

    // ── Payment ───────────────────────────────────────────────────────────────

    public bool CanOpenDrawer
    {
        get
        {
            // The order view model is resolved on every read so the answer follows that instance's
            // current drawer configuration; without it the answer is false.
            var orderVm = ViewModelService.ServiceProvider.GetService<PosOrderViewModel>();
            return orderVm?.IsCashDrawerConfigured ?? false;
        }
    }

    [RelayCommand]
    private Task OpenDrawer()
    {
        var orderVm = ViewModelService.ServiceProvider.GetService<PosOrderViewModel>();
        // Without an order view model the command completes without doing anything.
        return orderVm?.OpenCashDrawerCommand.ExecuteAsync(null) ?? Task.CompletedTask;
    }

    public bool CanDiscountNote
    {
        get
        {
            var orderVm = ViewModelService.ServiceProvider.GetService<PosOrderViewModel>();
            return orderVm?.CanDiscountOrder ?? false;
        }
    }

    [RelayCommand]
    private async Task DiscountNote()
    {
        // Le bouton "remise sur la note" est desactive le temps d'envoyer le paiement en cours pour ne pas appliquer la remise sur une commande en cours d'envoi
        if (IsPaymentExecuting)
        {
            return;
        }

        var orderVm = ViewModelService.ServiceProvider.GetService<PosOrderViewModel>();

        if (orderVm == null || !orderVm.CanDiscountOrder)
        {
            return;
        }

        var isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

        var choices = new List<ChoiceItem>
        {
            new() { Name = isFrench ? "REMISE COMMANDE" : "ORDER DISCOUNT", Tag = "discount" },
            new() { Name = isFrench ? "OFFRIR LA NOTE" : "COMPLIMENTARY ORDER", Tag = "free" }
        };

        var choiceResult = await ViewModelService.AskChoiceAsync(
            isFrench ? "REMISE NOTE OFFERTE" : "ORDER DISCOUNT OR COMPLIMENTARY",
            null, null, choices);

        if (choiceResult?.Tag is not string pick)
        {
            return;
        }

        // On verifie que l'encaissement peut etre quitte avant d'appliquer la remise.
        if (!await HandleSplitPaymentsBackArrowAsync())
        {
            return;
        }

        // The payment screen is closed with a false result before the discount or free-order
        // command runs on the order view.
        _Callback?.Invoke(false);

        if (pick == "free")
        {
            await orderVm.FreeOrderCommand.ExecuteAsync(null);
        }
        else
        {
            await orderVm.DiscountOrderCommand.ExecuteAsync(null);

            // Tant que la commande n'est pas payee : apres la remise,
            // on relance le flux de paiement pour tenir compte du nouveau total.
            var currentOrder = orderVm.SalesOrder;
            // Only an order still below InPaid reopens payment, so the new total after the
            // discount is what gets paid; a free order never reopens it here.
            if (currentOrder != null && currentOrder.Status < ESalesStatus.PaymentReceived)
            {
                await orderVm.PayCommand.ExecuteAsync(null);
            }
        }
    }

    [RelayCommand]
    private async Task ImprimerNote()
    {
        var opSalesOrder = OpSalesOrder;
        if (opSalesOrder?.SalesOrder == null)
            return;

        if (!await BaseBusinessWorkFlowExtensions.RunAsync(
                SecurityCheckWorkflow.ForPrintNote(this, opSalesOrder.SalesOrder, IsAdmin)))
            return;

        var order = opSalesOrder.ToSalesOrderMobileObject();
        order.UserLogin            = ViewModelService.UserService.GetCurrentUserLogin();
        order.PosMachineName       = ViewModelService.PosMachineService.GetCurrentPosMachineName();
        order.CloseSalesOrder      = false;
        order.IsMergeMode          = false;
        order.ProfilId             = ViewModelService.PosMachineService
            .GetPreparationProfilId(opSalesOrder.SalesOrder);

        // Ticketteur branché : les lignes de la note reviennent pour une impression locale ;
        // sinon la note est imprimée côté serveur.
        if (PosReceiptDestination.PrintsOnDevice(ViewModelService))
        {
            order.PrintNote                = false;
            order.WithMobileNoteTextItems  = true;
        }
        else
        {
            order.PrintNote                = true;
            order.WithMobileNoteTextItems  = false;
        }

        var result = await ViewModelService.SalesOrderService
            .PostSalesOrderMobileObjectApiAsync(order, false);

        var noteItems = result?.Data?.ResultNoteTextItems;
        // Local printing only happens when lines came back, so server-side printing never prints
        // twice.
        if (noteItems != null && noteItems.Count > 0)
            await new ReceiptPrintWorkflow(noteItems, this, true).RunTask();
    }

    [RelayCommand]
    public async Task AddSalesOrderPayment(ValueGroupedSalesOrderPayment valueGroupedsalesOrderPayment)
    {
        // These payment types are refused here before any amount is computed, each with its own
        // message.
        if (valueGroupedsalesOrderPayment.Type == "AVANCE")
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                "ERREUR", "IMPOSSIBLE SUR OPERATION AVANCE", string.Empty,
                "OK", null, ColorPalette);

            return;
        }

        if (valueGroupedsalesOrderPayment.Type == "CL")
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                "ERREUR", "IMPOSSIBLE SUR OPERATION CLIENT", string.Empty,
                "OK", null, ColorPalette);

            return;
        }

        if (valueGroupedsalesOrderPayment.Type == "CARTE KDO")
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                "ERREUR", "IMPOSSIBLE SUR CARTE CADEAU", string.Empty,
                "OK", null, ColorPalette);

            return;
        }

        if (valueGroupedsalesOrderPayment.Type == "A FACTURER")
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error,
                "ERREUR", "IMPOSSIBLE SUR ENCOURS CLIENT", string.Empty,
                "OK", null, ColorPalette);

            return;
        }

        // Missing order totals count as zero, so the amount to pay may be zero or negative once
        // the order is fully paid.
        var amountToPay = (_SalesOrder?.TotalDueWithTax ?? decimal.Zero)
            - (_SalesOrder?.TotalPaymentReceived ?? decimal.Zero);

        await AddPaymentAsync(paymentTypeCode: valueGroupedsalesOrderPayment.Type,
            paymentValue: valueGroupedsalesOrderPayment.Value,
            amountToPay: amountToPay, additionalInfo: valueGroupedsalesOrderPayment.AdditionalInfo
            , barCode: valueGroupedsalesOrderPayment.BarCode);
    }

    // ─── Suppression d'un paiement régulier (avec garde-fous de sécurité) ─────
    [RelayCommand]
    public async Task RemoveSalesOrderPayment(ValueGroupedSalesOrderPayment valueGroupedsalesOrderPayment)
    {
        // Récupérer le paiement AVANT les vérifs de permission
        var salesOrderPayment = SalesOrderPayments!
            .Where(x => x.Type == valueGroupedsalesOrderPayment.Type
                     && x.Value == valueGroupedsalesOrderPayment.Value)
            .FirstOrDefault();

        // The security check (right to fix payments) runs even when no matching payment was found,
        // so its prompt always appears first; the null check comes only after it.
        if (!await new SecurityCheckWorkflow(this, "SUPPRIMER LE RÈGLEMENT", OpSalesOrder?.SalesOrder,
                new[] { new SecurityRequirement(ESalesTypeRoleFlag1.CanFixPayment) }, IsAdmin).RunAsync())
            return;

        if (salesOrderPayment is null)
            return;

        // Garde-fous métier — paiements qui ne doivent PAS être supprimés normalement
        if (IsUndeletablePayment(salesOrderPayment))
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error, "ALERTE", "SUPPRESSION REFUSÉE",
                "UTILISER LA CORRECTION POUR EFFECTUER UN REMBOURSEMENT",
                "OK", null, ColorPalette);
            return;
        }

        // forceDelete is passed but DeleteSalesOrderPayment does not read it.
        DeleteSalesOrderPayment(salesOrderPayment, forceDelete: true);
    }

    [RelayCommand]
    private void DiviserResteAPayer()
    {
        // Si un plan de division existe déjà pour cette commande, on réouvre avec le même nombre de parts
        var existingOrderId = OpSalesOrder?.SalesOrder?.SalesOrderId;
        // An empty order id is treated as having no stored plan, so the calculator is shown
        // instead.
        if (existingOrderId is { } orderId && orderId != Guid.Empty
            && SplitPlanStore.Exists(orderId))
        {
            var storedParts = SplitPlanStore.Load(orderId)?.NumberOfParts;
            // A stored plan with fewer than two parts, or none, falls back to two parts.
            _ = OpenSplitAsync(storedParts is >= 2 ? storedParts.Value : 2);
            return;
        }

        _ = ViewModelService.ShowCalculatorOverlayAsync(
            title      : "COMBIEN DE PARTS ?",
            message    : "Saisir le nombre de parts pour la division",
            initialExpression: "2",
            callback   : async (result, value) =>
            {
                // CheckNumberOfPartsAsync yields an int only for a valid count; any other result,
                // or a cancelled calculator, opens nothing.
                if (result == true && value != null
                    && await PosPaymentSplitOverlayViewModel.CheckNumberOfPartsAsync(
                           ViewModelService, value.Value, RemainingDue) is int parts)
                {
                    await OpenSplitAsync(parts);
                }
            });
    }

    private async Task OpenSplitAsync(int numberOfParts)
    {
        await ViewModelService.ShowPosPaymentSplitOverlayAsync(
            title: $"DIVISION EN {numberOfParts} PARTS",
            totalAmount: RemainingDue,
            numberOfParts: numberOfParts,
            posContext: PosContext,
            posAppearanceConfig: PosAppearanceConfig);

        // Resync après fermeture du split : la commande et ses paiements ont pu changer,
        // on recalcule l'état du paiement ici.
        var order = OpSalesOrder;
        if (order?.SalesOrder != null)
        {
            SalesOrder  = order.SalesOrder;
            // Cancelled payments are left out of the received total after a split.
            TotalReceived = order.SalesOrderPayments
                .Where(p => !p.IsCancelled)
                .Sum(p => p.TotalKeptValue);
            RefreshSalesOrderPayments();
            AmountEntryText = AmountText(RemainingDue); ;
            IsFirstAmountInput = true;

            // A remaining due of zero or less ends the payment as a cash completion.
            if (order.SalesOrder.TotalRemainDue <= decimal.Zero)
            {
                PosContext.OrderCompletedScenario = EOrderCompletedScenario.PayCash;
                _Callback?.Invoke(true);
            }
        }
    }

    [RelayCommand]
    private async Task SeparerCommande()
    {
        var order = OpSalesOrder;
        if (order?.SalesOrder == null)
            return;

        // Ferme les options et traite la séparation comme si l'utilisateur
        // avait choisi "Séparer la commande" dans le menu natif.
        IsOptionsMenuVisible = false;

        // Porte d'entrée : contrôle de sécurité AVANT d'ouvrir les outils de séparation.
        // Si le contrôle est refusé, on reste sur l'encaissement sans rien ouvrir.
        if (!await BaseBusinessWorkFlowExtensions.RunAsync(
                SecurityCheckWorkflow.ForSplitSalesOrder(this, order.SalesOrder)))
            return;

        await ViewModelService.ShowPosOrderSplitOverlayAsync(order, PosContext, PosAppearanceConfig);

        // Resynchroniser l'état après fermeture du split :
        // - si la commande est soldée (r = 0) → terminer l'encaissement
        // - sinon → rafraîchir le montant r
        var refreshed = OpSalesOrder;
        if (refreshed?.SalesOrder != null)
        {
            if (refreshed.SalesOrder.TotalRemainDue <= decimal.Zero)
            {
                var closeWorkflow = new CashInSyncSalesOrderToServerWorkflow(
                    refreshed, refreshed.MergeMode, null, null, null, this, false);

                var closeTcs = new TaskCompletionSource<bool?>();
                // The workflow reports through a callback; the completion source turns it into an
                // awaitable result, and TrySetResult tolerates a second report.
                closeWorkflow.Run(result => closeTcs.TrySetResult(result));

                // Only a true result closes the screen; false or null without a business refusal
                // leaves the payment screen open as it is.
                if (await closeTcs.Task == true)
                {
                    // Commande fermée : on termine l'encaissement et on transmet l'état de synchronisation.
                    PosContext.OrderCompletedScenario = EOrderCompletedScenario.PayCash;
                    PosContext.IsSynchronisationFailed = closeWorkflow.SyncFailed;
                    _Callback?.Invoke(true);
                }
                else if (closeWorkflow.BusinessRefusal is { } refusal)
                {
                    // Fermeture refusée pour raison métier : tout annuler et afficher le message.
                    ShowBusinessRefusal(refusal);
                }
            }
            else
            {
                // Paiements partiels restants : rafraîchir l'affichage
                RefreshSalesOrderPayments();
                _SalesOrder = PosContext.OpSalesOrder.SalesOrder;
                // Cancelled payments are left out of TotalReceived, as in the other resync paths.
                TotalReceived = PosContext.OpSalesOrder.SalesOrderPayments
                .Where(p => !p.IsCancelled)
                .Sum(p => p.TotalKeptValue);
                AmountDue = PosContext.OpSalesOrder.SalesOrder!.TotalDue;
                AmountEntryText = AmountText(RemainingDue); ;
                IsFirstAmountInput = true;

                // Rafraîchit aussi les lignes de l'onglet Commande.
                ViewModelService.ServiceProvider.GetService<PosOrderViewModel>()
                    ?.RefreshSalesOrderDetailModels();
            }
        }
    }

    private void DeleteSalesOrderPayment(SalesOrderPayment? salesOrderPayment, bool forceDelete)
    {
        if (salesOrderPayment == null)
        {
            return;
        }

        // Retire le paiement puis recalcule les totaux de la commande.
        var order1 = OpSalesOrder;
        if (order1 != null)
        {
            order1.SalesOrderPayments.Remove(salesOrderPayment);
            // Totals are refreshed after the removal so TotalRemainDue, used for the default
            // amount text, reflects the deleted payment.
            ViewModelService.SalesOrderService.RefreshPropertiesOffline(order1);
            // Only non-cancelled payments count toward the order's TotalPaymentReceived and
            // TotalReceived below; with a cancelled 10 and a kept 20, both hold 20.
            order1.SalesOrder!.TotalPaymentReceived = order1.SalesOrderPayments
                .Where(p => !p.IsCancelled)
                .Sum(p => p.TotalKeptValue);

            // ── Mise à jour TotalReceived + reset AmountEntryText ──
            TotalReceived = order1.SalesOrder.TotalPaymentReceived;
            _DefaultAmountText = AmountText(order1.SalesOrder.TotalRemainDue);
            AmountEntryText = _DefaultAmountText;
            IsFirstAmountInput = true;
        }

        RefreshSalesOrderPayments();
    }

    /// <summary>
    /// Le paiement a été refusé pour une raison métier (règle de la caisse, coupon en attente, ...).
    /// Annule les paiements concernés, transmet le refus au contexte puis clôture l'encaissement.
    /// </summary>
    private void ShowBusinessRefusal(string refusal)
    {
        // The returned amount is what stayed debited on a card terminal; example: a 30 card
        // payment plus a 20 cash payment gives 30 here, and the cash line is deleted.
        var keptCardAmount = OpSalesOrder is { } opSalesOrder
            ? UndoPaymentsAfterRefusal(opSalesOrder)
            : decimal.Zero;

        if (PosContext != null)
        {
            // Null, not true or false, tells the context the close failed for a business reason
            // rather than a synchronisation outcome.
            PosContext.IsSynchronisationFailed = null;   // refus metier
            // Carte deja debitee : montant a rembourser.
            PosContext.RefusalKeptCardAmount = keptCardAmount;
            // Message du refus.
            PosContext.PaymentRefusal        = refusal;
        }

        // EndPayment runs before the callback so the screen state is closed before the caller
        // reacts to the false result.
        EndPayment();
        _Callback?.Invoke(false);
    }

    /// <summary>
    /// Annule les paiements deja saisis avant le refus metier : les paiements supprimables sont retires ;
    /// les paiements par terminal restent en l'etat (argent deja debite) et leur montant est renvoye.
    /// </summary>
    private decimal UndoPaymentsAfterRefusal(OpSalesOrder opSalesOrder)
    {
        // Terminal payments are neither summed nor deleted twice: a terminal payment is only
        // counted, and only non-terminal, deletable ones are removed. A payment that is both
        // terminal and undeletable is counted, never deleted.
        var keptCardAmount = decimal.Zero;
        // ToList snapshots the payments because DeleteSalesOrderPayment removes from the same
        // collection during the loop; iterating the live collection would throw on modification.
        foreach (var payment in opSalesOrder.SalesOrderPayments.Where(p => !p.IsCancelled).ToList())
        {
            if (IsTerminalPayment(payment))
                keptCardAmount += payment.TotalKeptValue;
            else if (!IsUndeletablePayment(payment))
                DeleteSalesOrderPayment(payment, forceDelete: true);
        }
        return keptCardAmount;
    }

    private static bool IsTerminalPayment(SalesOrderPayment payment)
        => PaymentType.IsTPEType(payment.Type)
           || !string.IsNullOrEmpty(payment.OperationCode)
           || !string.IsNullOrEmpty(payment.TransactionReceiptCmds)
           || payment.IsManualValidationForCreditCard;

    private static bool IsUndeletablePayment(SalesOrderPayment payment)
        => payment.Type == "AVANCE"           // pms, web : pas d'annulation directe
           || payment.Type == "CARTE KDO"     // carte cadeau : deja consumée
           || payment.Type == "CL"            // client : deja comptabilisé
           || payment.Type == "A FACTURER"    // encours client : deja comptabilisé
           || payment.Type == "WEB"           // web : opération deja créée côté serveur
           || payment.IsCashAutomateTransaction
           || IsUndeletableOperation(payment.OperationType)
           || IsUndeletableOperation(payment.AdditionalInfo);

    private static bool IsUndeletableOperation(string? operation)
        => operation == SalesOrderPayment.OperationTypePmsTransfer   // transfert chambre pms
           || operation == SalesOrderPayment.OperationTypePayDesk    // paiement pms
           || operation == SalesOrderPayment.OperationTypeCashAutomate; // transfert automat dispensateur
}
