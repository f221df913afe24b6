/*
 * Takes a payment entered by tender choice or by scanned barcode, checks it according to its
 * payment type, records it on the open sales order, and then sends the finished sale to the server
 * and prints its receipts. ProcessBarCode sorts scanned codes into credit notes, gift cards and
 * ticket-restaurant vouchers and passes them to AddPaymentAsync. AddPaymentAsync applies the
 * type-specific checks (admin code for cash, gift-card confirmation, excess confirmation) before
 * InternalAddPaymentAsync appends the payment line, recomputes TotalPaymentReceived and
 * TotalReceived, and calls ValidatePaymentAsync. ApplyExcessChoice splits an overpayment into tip,
 * kept excess, credit note and account deposit. SettleZeroDueAsync and SalesOrderSendAfterPayment
 * close the sale: the server sync runs first, then receipt state is written to PosContext, then
 * the print workflows run, and finally the callback fires.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Permissions;
using SelvoLio.Models;
using SelvoLio.Resources;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using LorvoDex.ViewModel;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Looks up the payment type by code and branches on its Type, not on the code. Refusal paths
    /// end with EndPayment. Only the TR branch and the final fallback ask CheckExcessPaymentAsync
    /// to confirm an overpayment; the excess it returns travels on as extraValue and ends up in
    /// FinalExcessValue of the new payment line.
    /// </summary>
    private async Task AddPaymentAsync(
                    string paymentTypeCode, decimal paymentValue, decimal amountToPay,
                    string additionalInfo, bool isNewLine = true, string barCode = null, int qty = 1,
                    string operationCode = null, string transactionReceiptCmds = null, bool isCBManualValidation = false)
    {
        // La sélection du moyen de paiement referme le conteneur d'autres moyens : la méthode terminale
        // (Espèces) redevient visible — sinon elle paraîtrait « absente » pendant que le total se règle.
        AreOtherPaymentTypesVisible = false;
        NumberInEdition = false;
        var pt = ViewModelService.PaymentTypeService.GetPaymentTypeByCode(paymentTypeCode);
        if (pt is null)
        {
            // Every bilingual message in this class picks French only when the current language is
            // fr, and English otherwise.
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                title: fr ? "Moyen de paiement indisponible" : "Payment method unavailable",
                message: paymentTypeCode, confirmButtonText: "OK", colorPalette: ColorPalette);
            EndPayment();
            return;
        }

        // Cash takes this branch only when HasESPAuto is set. Otherwise it falls to the money-back
        // or excess branch below, depending on CanMoneyBack.
        if (pt.Type == "ESP" && HasESPAuto)
        {
            // Encaissement d'espèces : le code admin est exigé quand la fonction est sécurisée.
            if (ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options.IsAdminFunctionSecured
                && paymentValue != decimal.Zero)
            {
                // The admin check applies only when the function is secured and the amount is
                // non-zero. An admin user goes straight through; anyone else must pass the
                // workflow.
                if (IsAdmin)
                {
                    await InternalAddPaymentAsync(paymentTypeCode, paymentValue, amountToPay, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
                }
                else if (await new CheckAdminFunctionSecurityWorkflow("ENCAISSER DES ESPECES", IsAdmin, this).RunAsync())
                {
                    await InternalAddPaymentAsync(paymentTypeCode, paymentValue, amountToPay, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
                }
                else
                {
                    // When the admin code is refused, IsDisplayed is set back to true before the
                    // payment state ends, and nothing is recorded.
                    IsDisplayed = true;
                    EndPayment();
                }
            }
            else
            {
                await InternalAddPaymentAsync(paymentTypeCode, paymentValue, amountToPay, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
            }
        }
        else if (pt.Type == "CARTE KDO")
        {
            // Le résultat revient par callback : on n'encaisse qu'à la confirmation.
            var giftResult = new TaskCompletionSource<(bool result, decimal? value)>();
            // CheckGiftCard reports through a callback, which is bridged to a
            // TaskCompletionSource. TrySetResult keeps only the first answer, so a repeated
            // callback cannot fault the awaited task.
            await CheckGiftCard(
                (result, v) => giftResult.TrySetResult((result, v)),
                barCode, amountToPay);
            var (success, value) = await giftResult.Task;
            if (success && value.HasValue)
            {
                // The recorded amount is the value confirmed by the gift-card check, not
                // paymentValue. ProcessBarCode passes 0 for gift cards, so this is where the real
                // amount comes from.
                await InternalAddPaymentAsync(paymentTypeCode, value.Value, amountToPay, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
            }
            else
            {
                EndPayment();
            }
        }
        else if (pt.Type == "TR")
        {
            // The result tuple's flag decides whether the payment goes ahead. Its excessValue is
            // forwarded as extraValue, so the part above the amount due is stored on the payment
            // line.
            var trGap = await CheckExcessPaymentAsync(paymentTypeCode, paymentValue, amountToPay);
            bool trConfirmed = trGap.result;
            var trExcess = trGap.excessValue;
            if (trConfirmed)
            {
                await InternalAddPaymentAsync(paymentTypeCode, paymentValue, amountToPay, trExcess, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
            }
            else
            {
                EndPayment();
            }
        }
        else if (ViewModelService.PaymentTypeService.CanMoneyBack(pt.Type))
        {
            // Types for which CanMoneyBack holds skip the excess confirmation and pass no
            // extraValue.
            await InternalAddPaymentAsync(paymentTypeCode, paymentValue, amountToPay, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
        }
        else
        {
            var confirm = await CheckExcessPaymentAsync(paymentTypeCode, paymentValue, amountToPay);
            bool confirmed = confirm.result;
            decimal? excessValue = confirm.excessValue;
            if (confirmed)
            {
                await InternalAddPaymentAsync(paymentTypeCode, paymentValue, amountToPay, excessValue, additionalInfo: additionalInfo, isNewLine: isNewLine, barCode: barCode, qty: qty, operationCode: operationCode, transactionReceiptCmds: transactionReceiptCmds, isCBManualValidation: isCBManualValidation);
            }
            else
            {
                EndPayment();
            }
        }
    }    

    /// <summary>
    /// Returns false when a dialog is open, when another scan is still in progress, or when a
    /// credit note is already on the order. It returns true in all other cases, including a code
    /// that was refused after its message. _IsProcessingBarcode blocks re-entry for the whole call.
    /// </summary>
    public async Task<bool?> ProcessBarCode(string barCode, decimal amountToPay)
    {
        if (_IsDialogActive || _IsProcessingBarcode) return false;
        _IsProcessingBarcode = true;

        try
        {
            if (!string.IsNullOrEmpty(barCode))
            {
                var lowerCasebarCode = barCode.ToLower();

                // 12- or 13-character codes are credit notes (prefix 8) or gift cards (prefix 56),
                // but only when gift cards and credit notes are enabled. Any other code of these
                // lengths only ends the payment.
                if (barCode.Length == 13 || barCode.Length == 12)
                {
                    if (AppHost.HasGiftCardsAndCreditNotes && barCode.StartsWith("8"))
                    {
                        IsBusy = true;
                        BusyMessage = "VÉRIFICATION DE L'AVOIR EN COURS...";
                        try
                        {
                            var creditNoteBusinessEntityBrimeraCode = OpSalesOrder?.SalesOrder?.BusinessEntityBrimeraCode ?? string.Empty;
                            // A 13-character code loses its last character, so a credit note is
                            // matched and stored under its first 12 characters. A 12-character
                            // code is used unchanged, so both scan forms give the same key.
                            var cleanBarcode = barCode.Length == 13 ? barCode.Substring(0, 12) : barCode;
                            // The duplicate test uses cleanBarcode because that is the form stored
                            // on the payment line further down.
                            if (SalesOrderPayments.Where(it => it.BarCode == cleanBarcode).Count() > 0)
                            {
                                await ViewModelService.ShowMessageBoxOverlayAsync(
                                    MessageBoxType.Info,
                                    title: "AVOIR INVALIDE",
                                    message: "Avoir déjà utilisé",
                                    confirmButtonText: "OK",
                                    colorPalette: ColorPalette);
                                EndPayment();
                                return false;
                            }
                            var checkResult = await ViewModelService.SalesOrderPaymentService.CheckCreditNoteAsync(cleanBarcode, creditNoteBusinessEntityBrimeraCode);
                            // Only a positive balance is accepted, and that balance becomes the
                            // payment value. On failure the service's own message is shown, with a
                            // fixed text when it gives none.
                            if (checkResult.IsSuccess && checkResult.Data > 0)
                            {
                                await AddPaymentAsync("AVOIR", checkResult.Data, amountToPay, SalesOrderPayment.OperationTypeAcceptCreditNote, barCode: cleanBarcode); 
                            }
                            else
                            {
                                await ViewModelService.ShowMessageBoxOverlayAsync(
                                    MessageBoxType.Info,
                                    title: "AVOIR INVALIDE",
                                    message: checkResult.ErrorMessage ?? "Avoir non reconnu ou expiré",
                                    confirmButtonText: "OK",
                                    colorPalette: ColorPalette);
                                EndPayment();
                            }
                        }
                        finally
                        {
                            // IsBusy is cleared only after AddPaymentAsync returns, so the busy
                            // state covers the whole credit-note payment, including any dialog it
                            // opens.
                            IsBusy = false;
                        }
                    }
                    else if (AppHost.HasGiftCardsAndCreditNotes && barCode.StartsWith("56"))
                    {
                        // The value 0 is a placeholder here. The CARTE KDO branch of
                        // AddPaymentAsync replaces it with the amount confirmed by the gift-card
                        // callback.
                        await AddPaymentAsync("CARTE KDO", 0, amountToPay, SalesOrderPayment.OperationTypeAcceptGiftCard, barCode: barCode);
                    }
                    else
                    {
                        EndPayment();
                    }
                }
                else if (lowerCasebarCode.StartsWith("http"))
                {
                    // Codes starting with http, compared in lower case, are never treated as
                    // payments. At most a toast is shown while the view model is busy.
                    if (IsBusy)
                    {
                        await ViewModelService.ShowToastAsync("TRAITEMENT EN COURS ....");
                    }
                }
                else
                {
                    // Any other code is parsed as a ticket-restaurant voucher. Parse receives the
                    // configured payment options, the current time and the barcodes already on the
                    // order, so it can return a refusal instead of a value.
                    var result = TicketRestoBarCode.Parse(barCode, ViewModelService.SystemConfigurationStateService.GetPaymentTypeOptionsConfiguration().PaymentTypeOptions, DateTime.Now, SalesOrderPayments.Select(it => it.BarCode));
                    if (result.IsValid)
                    {
                        await AddPaymentAsync("TR", result.Value, amountToPay, additionalInfo: null, barCode: barCode);
                    }
                    else
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Info,
                            title: "TICKET-RESTAURANT",
                            message: result.Refusal,
                            confirmButtonText: "OK",
                            colorPalette: ColorPalette);
                        EndPayment();
                    }
                }
            }
            else
            {
                EndPayment();
            }
        }
        finally
        {
            // Resetting the flag in finally means an exception during a scan does not block every
            // later scan.
            _IsProcessingBarcode = false;
        }

        return true;
    }

    /// <summary>
    /// Steps run in a fixed order: the partial-amount check, the Pad/Tab refund refusal, adding the
    /// line, flagging it, then recomputing totals and validating. Validation therefore sees the
    /// totals that already include the new line.
    /// </summary>
    private async Task InternalAddPaymentAsync(
        string paymentTypeCode,
        decimal paymentValue,
        decimal amountToPay,
        decimal? extraValue = null,
        string additionalInfo = null,
        bool isNewLine = true,
        string barCode = null,
        int qty = 1,
        string operationCode = null,
        string transactionReceiptCmds = null,
        bool isCBManualValidation = false)
    {
        var opSalesOrder = OpSalesOrder;
        // With no order loaded, the method returns without adding anything.
        if (opSalesOrder is null || opSalesOrder.SalesOrder is null) return;

        // Mode partiel : le contrôle trop-perçu AddPayment serait trop strict (il regarde le TotalDue
        // global de la commande, pas le montant du segment demandé). On court-circuite avec la vérif
        // partielle du segment.
        if (IsPartialMode && !await CheckPartialAmountAsync(paymentTypeCode, paymentValue * qty, amountToPay))
        {
            // In partial mode the checked amount is paymentValue × qty. For example, 3 vouchers of
            // 8.50 are checked as 25.50 against the requested segment amount.
            EndPayment();
            return;
        }

        if (ViewModelService.IsPadHostMounted)
        {
            // On the Pad host the payment is refused when the order total is negative, or when the
            // payment is negative and any order line is a return. EndPayment runs before the
            // warning is shown.
            if (opSalesOrder.SalesOrder.TotalDue < 0
                || (paymentValue < 0 && opSalesOrder.GetLinearSalesOrderDetails().Any(PosOrderViewModel.IsReturnLine)))
            {
                EndPayment();

                bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Warning,
                    title: fr ? "Remboursement non autorisé" : "Refund not allowed",
                    message: fr
                        ? "Un retour produit ne peut pas déclencher de remboursement ou d'émission d'avoir dans le parcours Pad/Tab."
                        : "A product return cannot trigger a refund or credit note in the Pad/Tab flow.",
                    confirmButtonText: "OK",
                    colorPalette: ColorPalette);

                return;
            }
        }

        var paymentType = ViewModelService.PaymentTypeService.GetPaymentTypeByCode(paymentTypeCode);
        if (paymentType is null) return;
        // AddPaymentToSalesOrder receives the unit value and qty separately. The product is used
        // only for the final validation.
        decimal totalPaymentValue = paymentValue * qty;
        if (isCBManualValidation)
        {
            var salesTypeName = opSalesOrder.SalesOrder.SalesTypeName;
            // The context factory rebuilds the permission context from the order's current sales
            // type each time it runs.
            ViewModelService.UserPermissions.Observe(UserPermission.View, true, "Payment.ManualCardValidation", contextFactory: () =>
            {
                return ViewModelService.UserPermissions.CreateContext(ViewModelService.SalesTypeService.GetSalesType(salesTypeName), null, true);
            }); //il faut recalculer à jour
        }
        // The payment type's Type is recorded, and the code is used only when Type is null.
        ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(opSalesOrder, paymentType.Type ?? paymentTypeCode, paymentValue, additionalInfo, barCode, qty, operationCode, transactionReceiptCmds);
        // This relies on AddPaymentToSalesOrder appending the new line at the end of
        // SalesOrderPayments.
        var lastPayment = opSalesOrder.SalesOrderPayments.Last();
        lastPayment.FinalExcessValue = extraValue;
        if (isCBManualValidation)
        {
            // Only the manual-card-validation flag is set; the helper keeps any other bits already
            // present in xFlags.
            lastPayment.xFlags = (int)SalesOrderPaymentFlagsHelper.SetIsManualValidationForCreditCard((ESalesOrderPaymentFlags)lastPayment.xFlags);
        }
        if (IsPartialMode)
        {
            // Lines added in partial mode are tracked separately so the current segment knows its
            // own payments.
            _PartialPayments.Add(lastPayment);
        }
        // Example: kept values of 20 and 15 with the 15 line cancelled give TotalPaymentReceived =
        // 20, and TotalReceived mirrors it.
        ViewModelService.SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
        // The order's TotalPaymentReceived and TotalReceived both leave out cancelled payments.
        opSalesOrder.SalesOrder.TotalPaymentReceived = opSalesOrder.SalesOrderPayments.Where(p => !p.IsCancelled).Sum(p => p.TotalKeptValue);
        TotalReceived = opSalesOrder.SalesOrder.TotalPaymentReceived;

        RefreshSalesOrderPayments();
        // The grand total paymentValue * qty is passed, not the unit value, so that change is
        // worked out on what was actually handed over.
        await ValidatePaymentAsync(totalPaymentValue, amountToPay, additionalInfo, paymentTypeCode, qty);
    }

    /// <summary>
    /// Requires a customer with a non-empty id who is not a professional customer. The licence's
    /// SystemOptions mask then decides the result; anonymous sales always get false.
    /// </summary>
    private bool CanDepositOnCustomerAccount(SalesOrder salesOrder)
    {
        // Une vente anonyme n'a pas de CustomerId : jamais de compte client.
        if (salesOrder?.CustomerId is { } customerId
            && customerId != Guid.Empty
            && !IsProfessionalCustomer)
        {
            return ((int)ServerLicence.SystemOptions & 16384) == 16384;
        }
        return false;
    }

    private void ApplyExcessChoice(OpSalesOrder opSalesOrder, SalesOrderPayment origin, decimal excess, MoneyBackOptions options)
    {
        // The split depends on whether the original tender can give money back and on the tip,
        // credit-note and deposit choices.
        var allocation = ExcessAllocation.Allocate(excess, ViewModelService.PaymentTypeService.CanMoneyBack(origin.Type), options.Tip, options.EmitCreditNote, options.DepositOnAccount);
        // For example, an allocated tip of 2 is stored as −2, which lowers the original payment's
        // kept value by 2. A zero tip leaves TipValue null.
        origin.TipValue = allocation.Tip > 0 ? -allocation.Tip : null; // réduit le TotalKeptValue du règlement origine
        origin.FinalExcessValue = allocation.KeptExcess > 0 ? allocation.KeptExcess : null; // part gardée par le commerce
        if (allocation.CreditNote > 0)
        {
            // An emitted credit note is added as a negative AVOIR line, so it reduces the received
            // total by its amount.
            ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(
                opSalesOrder, "AVOIR", -allocation.CreditNote, SalesOrderPayment.OperationTypeEmitCreditNote, null);
        }
        if (allocation.AccountDeposit > 0)
        {
            // A deposit to the customer account is likewise a negative CL line, marked with the
            // money-to-account info.
            ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(
                opSalesOrder, "CL", -allocation.AccountDeposit, SalesOrderPayment.AdditionalInfo_MonneyToAccount, null);
        }

        // The same recompute as InternalAddPaymentAsync follows, so the new negative lines are
        // counted in TotalReceived.
        ViewModelService.SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
        opSalesOrder.SalesOrder.TotalPaymentReceived = opSalesOrder.SalesOrderPayments.Where(p => !p.IsCancelled).Sum(p => p.TotalKeptValue);
        TotalReceived = opSalesOrder.SalesOrder.TotalPaymentReceived;
        RefreshSalesOrderPayments();
    }

    public async Task SettleZeroDueAsync()
    {
        // Ignored while a payment is already executing.
        if (IsPaymentExecuting) return;
        var order = OpSalesOrder;
        // A missing order, a missing SalesOrder (whose remaining due then reads as null) or any
        // non-zero remaining due all lead to the error message.
        if (order is null || order.SalesOrder?.TotalRemainDue != 0)
        {
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                title: Title,
                message: fr
                    ? "Le reste à payer n'est plus nul : préparer à nouveau le règlement."
                    : "The remaining balance is no longer zero: prepare payment again.",
                confirmButtonText: "OK",
                colorPalette: ColorPalette);
            return;
        }

        // Contrôle de sécurité de l'encaissement AVANT tout envoi au serveur.
        if (!await SecurityCheckWorkflow.ForCashIn(this, order.SalesOrder).RunAsync())
        {
            return; // borne verrouillée / code incorrect / annulation : rien n'est saisi
        }

        // BeginPayment runs only after both checks pass, and the finally block guarantees
        // EndPayment even if the send throws.
        BeginPayment();
        try
        {
            // An order with no payment gets a zero cash line, so it is sent with at least one
            // payment.
            if (order.SalesOrderPayments.Count == 0)
            {
                ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(order, "ESP", 0, null, null);
            }
            await SalesOrderSendAfterPayment(printReceipt: true, printCBTransaction: true, sharedPrinterId: string.Empty, useDirectSync: true);
        }
        finally
        {
            EndPayment();
        }
    }

    /// <summary>
    /// Sends the paid order to the server, then records receipt and sync state in PosContext and
    /// prints locally. On a server refusal it returns before touching PosContext or calling the
    /// callback.
    /// </summary>
    private async Task SalesOrderSendAfterPayment(bool printReceipt, bool printCBTransaction, string sharedPrinterId, bool useDirectSync, bool? receiptRequested = null)
    {
        if (PosContext is null || OpSalesOrder is null || OpSalesOrder.SalesOrderDetails is null) return;

        // In data-saver mode, when the server supports minimal-sale, no receipt is printed
        // regardless of the argument.
        if (SelvoLio.Services.DataSaver.IsEnabled
            && Brimera.Objects.RenriLiaVersion.Supports(SystemConfig.RenriLiaVersion, "minimal-sale"))
        {
            printReceipt = false;
        }

        if (printReceipt && IsManualPadReceipt(OpSalesOrder.SalesOrder))
        {
            // The user is asked only when the caller gave no answer and the destination is the
            // Pad. Closing the dialog without Yes counts as no.
            if (receiptRequested == null
                && PosReceiptDestination.IsPad)
            {
                bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;
                bool? answer = await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Info,
                    title: fr ? "TICKET" : "RECEIPT",
                    message: fr ? "IMPRIMER LE TICKET ?" : "PRINT THE RECEIPT?",
                    confirmButtonText: fr ? "Oui" : "Yes",
                    cancelButtonText: fr ? "Non" : "No",
                    colorPalette: ColorPalette);
                receiptRequested = answer == true;
            }

            printReceipt = ReceiptAtCashIn.IsPrinted(PrintReceiptMode.MANUAL.Id, receiptRequested == true);
        }

        // A null printer choice cancels printing. An empty string keeps printing with the
        // sharedPrinterId passed in, and a non-empty id replaces it.
        string chosenPrinterId = printReceipt
            ? await PosReceiptDestination.ChooseSharedPrinterAsync(this)
            : null;
        printReceipt &= chosenPrinterId != null;
        if (!string.IsNullOrEmpty(chosenPrinterId))
        {
            sharedPrinterId = chosenPrinterId;
        }

        // The order is captured once so the workflow works on the instance it was given.
        var sentOrder = OpSalesOrder;
        var vm = new CashInSyncSalesOrderToServerWorkflow(
            sentOrder, sentOrder.MergeMode,
            printReceipt,
            printCBTransaction,
            sharedPrinterId,
            this,
            useDirectSync);

        // On failure the server's refusal text is shown, or a fixed message when there is none,
        // and nothing else is updated.
        if(!await vm.RunAsync())
        {
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;
            ShowBusinessRefusal(vm.BusinessRefusal ?? (fr
                ? "Une erreur est survenue pendant l'encaissement : la vente n'a pas été enregistrée. Recommencez l'encaissement."
                : "An error occurred during payment: the sale was not recorded. Start the payment again."));
            return;
        }

        // La vente est bien enregistrée côté serveur : son brouillon de table de répartition (s'il y en
        // avait un) est sans objet.
        var depositKeptOrderId = OpSalesOrder.SalesOrder?.SalesOrderId;
        // The split-plan draft is deleted only after a successful send and only for a non-empty
        // order id.
        if (depositKeptOrderId is { } depositKeptOrder && depositKeptOrder != Guid.Empty)
        {
            SelvoLio.Services.SplitPlanStore.Delete(depositKeptOrder);
        }
        PosContext.ReceiptTextItems = printReceipt ? vm.ReceiptTextItems : null;
        PosContext.ReceiptSharedPrinterId = chosenPrinterId != null ? sharedPrinterId : null;
        // The server is counted as printing the receipt only if it prints receipts itself and the
        // sync did not fail.
        PosContext.IsReceiptSentToServer = printReceipt && vm.ServerPrintsReceipt && !vm.SyncFailed;
        // This is reset to null here and set below only when local receipt text exists to print.
        PosContext.IsPrintingFailed = null;
        PosContext.IsSynchronisationFailed = vm.SyncFailed;

        // Total de la caisse différent du montant encaissé : avertissement.
        if (vm.TotalDiffersFromTheCaisse)
        {
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.fr;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                title: fr ? "TOTAL DIFFÉRENT" : "TOTAL DIFFERS",
                message: fr
                    ? $"La caisse a enregistré {SystemConfig.FormatAmount(OpSalesOrder?.SalesOrder?.TotalDue ?? 0)} : le total du ticket n'est pas celui affiché sur le Pad. Imprimez le ticket pour le vérifier."
                    : $"The POS recorded {SystemConfig.FormatAmount(OpSalesOrder?.SalesOrder?.TotalDue ?? 0)}: the receipt total is not the one shown on the Pad. Print the receipt to check it.",
                confirmButtonText: "OK",
                colorPalette: ColorPalette);
        }

        // The completion scenario is set before printing, so it does not depend on the printer
        // result.
        PosContext.OrderCompletedScenario = EOrderCompletedScenario.WaitSalesOrder;

        var textItems = PosContext.ReceiptTextItems;
        if (textItems is not null && textItems.Count > 0)
        {
            // The print workflow's success is inverted to fill IsPrintingFailed.
            PosContext.IsPrintingFailed = !await new ReceiptPrintWorkflow(textItems, this).RunTask();
        }
        var bankReceiptTextItems = vm.BankReceiptTextItems;
        if(bankReceiptTextItems is not null && bankReceiptTextItems.Count > 0)
        {
            // Bank-card receipt lines returned by the sync workflow print separately, and their
            // success is stored on its own.
            PosContext.IsBankReceiptPrinted = await new ReceiptPrintWorkflow(bankReceiptTextItems, this).RunTask();
        }

        // _Callback peut être null : appel conditionnel.
        _Callback?.Invoke(true);
    }

    private bool IsManualPadReceipt(SalesOrder salesOrder)
    {
        // Manual receipts apply only when the destination is the Pad or the layout is a Tab
        // configuration.
        if (!PosReceiptDestination.IsPad
            && !PadLayout.IsTabConfiguration())
        {
            return false;
        }

        var salesType = ViewModelService.SalesTypeService.GetSalesType(salesOrder.SalesTypeName);
        // An unknown sales type gives false, because its mode id is then null.
        return salesType?.PrintReceiptModeId == PrintReceiptMode.MANUAL.Id;
    }
}
