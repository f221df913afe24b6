/*
 * Runs order actions from the POS order screen on the register: computing sets, declaring a ticket
 * lost, printing loss and credit note documents, and changing the sales or price type. Register
 * gestures go through RunOrderGestureAsync, which saves the tablet's ticket on the register, calls
 * the gesture, then can reload the register's ticket and apply it with ApplyServerOrder. Before a
 * gesture, CanEditOrderCoreAsync checks that the ticket is still the current one, not held by
 * another machine, and in an editable state, then runs a security workflow. Documents the register
 * sends back are printed by PrintReturnedCommandsAsync through ReceiptPrintWorkflow when a local
 * receipt printer is active. Texts are chosen in French or English from the current language.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
        /// <summary>
        /// Recalcule les formules du ticket courant sur le registre.
        /// </summary>
        [RelayCommand]
        private async Task ComputeOffers()
        {
            // The language is read once per call, and both strings here pick French or English
            // from this flag; the title is reused for every dialog the gesture shows.
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            string title = french ? "CALCULER FORMULES" : "COMPUTE SETS";

            /// <summary>Précondition : ticket présent, modifiable par cette caisse.</summary>
            if (!CanComputeOffers || PosContext?.OpSalesOrder is not OpSalesOrder order || !await CanEditOrderAsync(order, title))
            {
                return;
            }

            // The request names the ticket by its SalesOrderId, plus the current user login and
            // register machine name; the loss, print and credit note requests carry the same three
            // fields.
            ComputeOffersRequest request = new ComputeOffersRequest
            {
                SalesOrderId = order.SalesOrder.SalesOrderId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
            };

            // RunOrderGestureAsync saves the ticket on the register before calling
            // ComputeOffersAsync and, with reload left at true, reloads the register's ticket
            // afterwards; when a step fails it shows its own message and returns null, so nothing
            // more is shown here.
            SalesOrder answered = await RunOrderGestureAsync(title, order,
                () => ViewModelService.SalesOrderService.ComputeOffersAsync(request));

            // On success a three-second toast shows the TotalDue of the order the register
            // returned, formatted by SystemConfig.FormatAmount.
            if (answered != null)
            {
                await ViewModelService.ShowToastAsync(
                    (french ? "FORMULES CALCULÉES : " : "SETS COMPUTED: ") + SystemConfig.FormatAmount(answered.TotalDue),
                    3000, "#323232", "White");
            }
        }

        /// <summary>
        /// Déclaration de perte : gestes de table disponibles, ticket en ligne et non vide.
        /// </summary>
        public bool CanDeclareLost => AppHost.HasTableGestures && SalesOrder is { IsOffline: false } && CartItems.Count > 0;

        /// <summary>
        /// Each step below can end the command, in this order: edit precondition, security code
        /// check, warning for a validated order, reason or plain confirmation, a check that the
        /// ticket is still current, the register call, a toast, optional printing, then the action
        /// view.
        /// </summary>
        [RelayCommand]
        private async Task DeclareLost()
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            string title = french ? "DÉCLARER EN PERTE" : "DECLARE AS LOST";
            if (!CanDeclareLost || PosContext?.OpSalesOrder is not OpSalesOrder order || !await CanEditOrderAsync(order, title))
            {
                return;
            }

            // The security workflow is built for the loss gesture with the admin flag; the code
            // the user types stays in EnteredCode and is sent later with the request.
            SecurityCheckWorkflow security = SecurityCheckWorkflow.ForDeclareLost(this, order.SalesOrder, IsAdmin);
            if (!await security.RunAsync())
            {
                return;
            }

            // Only a validated order gets this extra warning; any answer other than Yes, including
            // a null result from the overlay, stops the command.
            if (order.SalesOrder.IsSalesOrderValidated &&
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                    french ? "LA COMMANDE A ETE VALIDEE.\nCONFIRMEZ-VOUS LA PERTE?" : "THE ORDER HAS BEEN VALIDATED.\nDO YOU CONFIRM THE LOSS?",
                    null, AppRes.Yes, AppRes.No, PosAppearanceConfig.General.Palette) != true)
            {
                return;
            }

            // The function security options pick one of two confirmation forms: a reason chosen
            // from the Order_Declared_Lost_Motive prepared messages, or a plain Yes/No box.
            FunctionSecurityOptions options = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
            string reason = null;
            if (options.IsReasonLostUsed)
            {
                string text = french ? "CONFIRMER LA DECLARATION DE PERTE\nPOUR LA RAISON SUIVANTE :" : "CONFIRM THE LOSS DECLARATION\nFOR THE FOLLOWING REASON:";
                // When UseWarningReason is set, the WarningReasonMessage text is put on its own
                // line above the prompt; a null reason means the user cancelled.
                reason = await ConfirmReasonAsync(title, options.UseWarningReason ? $"{FunctionSecurityOptions.WarningReasonMessage}\n{text}" : text, EPreparedMessageType.Order_Declared_Lost_Motive);
                if (reason is null)
                {
                    return;
                }
            }
            else if (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, french ? "CONFIRMER LA DECLARATION DE PERTE" : "CONFIRM THE LOSS DECLARATION", null, AppRes.Yes, AppRes.No, PosAppearanceConfig.General.Palette) != true)
            {
                return;
            }

            // The dialogs above wait for the user, and the current ticket can change meanwhile;
            // the loss is sent only if PosContext still holds the same OpSalesOrder instance that
            // was checked at the start.
            if (!ReferenceEquals(PosContext?.OpSalesOrder, order))
            {
                return;
            }

            DeclareLostRequest request = new DeclareLostRequest
            {
                SalesOrderId = order.SalesOrder.SalesOrderId,
                Reason = reason,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
                SecurityCode = security.EnteredCode,
            };
            // reload is false, so the tablet's ticket is not reloaded after the loss; the returned
            // order only tells whether the register accepted it.
            SalesOrder declared = await RunOrderGestureAsync(title, order,
                () => ViewModelService.SalesOrderService.DeclareLostAsync(request), reload: false);

            if (declared == null)
            {
                return;
            }

            await ViewModelService.ShowToastAsync(
                french ? "Commande déclarée en perte" : "Order declared as lost",
                3000, "#323232", "White");

            /// <summary>Impression facultative du document de perte.</summary>
            if (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, french ? "QUESTION" : "QUESTION", french ? "IMPRIMER?" : "PRINT?", null, AppRes.Yes, AppRes.No, PosAppearanceConfig.General.Palette) == true)
            {
                // Printing is offered only after a successful loss; PrintLostDocumentAsync shows
                // its own result.
                await PrintLostDocumentAsync(order.SalesOrder.SalesOrderId, title);
            }

            // The action view opens whether or not the user chose to print.
            await ShowActionsAsync();
        }

        /// <summary>
        /// Demande à la caisse le document de perte de la commande et l'imprime ici
        /// (ReceiptPrintWorkflow) quand c'est possible.
        /// </summary>
        private async Task PrintLostDocumentAsync(Guid salesOrderId, string title)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            // printed stays null unless CallApiAsync calls the success callback; the failure
            // callback does nothing, so a null here leads to the "register did not answer" text.
            PrintLostResult printed = null;
            await CallApiAsync(() => ViewModelService.SalesOrderService.PrintLostAsync(new PrintLostRequest
            {
                SalesOrderId = salesOrderId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName()
            }), nameof(PrintLostDocumentAsync), data => printed = data, (_, _) => { });

            // Order of outcomes: no answer, then the register's ErrorMessage, and only when
            // neither applies are the returned print commands handled, where null means success.
            // For example, a result with ErrorMessage set shows that text and prints nothing.
            string refusal = printed == null
                ? (french ? "La caisse n'a pas répondu." : "The register did not answer.")
                : printed.ErrorMessage ?? await PrintReturnedCommandsAsync(printed.Print, french);

            // Success shows a short toast; any refusal text is shown in a warning box under the
            // gesture title.
            if (refusal is null)
            {
                await ViewModelService.ShowToastAsync(french ? "Document de perte imprimé" : "Loss document printed", 3000, "#323232", "White");
            }
            else
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, refusal, null, "OK");
            }
        }

        /// <summary>
        /// Avoir d'une commande : rend le message de refus, null quand tout s'est bien passé.
        /// Même squelette de réponse que le document de perte.
        /// </summary>
        public async Task<string> PrintCreditNoteAsync(Guid salesOrderId)
        {
            // Unlike the loss document, nothing is shown here: the caller gets the refusal text,
            // or null on success, and decides how to display it.
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            PrintCreditNoteResult printed = null;
            await CallApiAsync(() => ViewModelService.SalesOrderService.PrintCreditNoteAsync(new PrintCreditNoteRequest
            {
                SalesOrderId = salesOrderId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName()
            }), nameof(PrintCreditNoteAsync), data => printed = data, (_, _) => { });

            return printed == null
                ? (french ? "La caisse n'a pas répondu." : "The register did not answer.")
                : printed.ErrorMessage ?? await PrintReturnedCommandsAsync(printed.Print, french);
        }

        /// <summary>
        /// Imprime les commandes rendues par un geste de la caisse via ReceiptPrintWorkflow
        /// quand la tablette a sa propre imprimante de tickets — sinon le document est signalé
        /// non imprimé. Le message rend la main, null quand tout s'est bien passé ou que le
        /// document est déjà imprimé.
        /// </summary>
        private async Task<string> PrintReturnedCommandsAsync(SalesOrderPrintResult print, bool french)
        {
            // A missing print result is a refusal, while one the register marks as already printed
            // counts as success and needs no local printing.
            if (print is null || print.IsPrinted)
            {
                return print is null
                    ? (french ? "La caisse n'a pas rendu le document." : "The register did not return the document.")
                    : null;
            }

            // && binds tighter than ||: the embedded printer setting alone is enough; without it,
            // the receipt destination must not be a pad and the receipt printer configuration must
            // be active.
            bool localPrinter = ViewModelService.SettingsService.UseEmbeddedPrinter
                || !PosReceiptDestination.IsPad && ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().IsActive;

            // Null or empty commands are reported like a missing result, and this check comes
            // before the printer test.
            if (string.IsNullOrEmpty(print.Commands))
            {
                return french ? "La caisse n'a pas rendu le document." : "The register did not return the document.";
            }

            if (!localPrinter)
            {
                return french
                    ? "IMPRESSION NON FAITE : AUCUNE IMPRIMANTE DE TICKETS ACTIVE SUR CETTE TABLETTE."
                    : "NOT PRINTED: NO RECEIPT PRINTER IS ACTIVE ON THIS DEVICE.";
            }

            // ReceiptPrintWorkflow gets the raw commands and this view model; a false result from
            // RunTask becomes the "printing failed" text.
            ReceiptPrintWorkflow printWorkflow = new ReceiptPrintWorkflow(print.Commands, this);
            return await printWorkflow.RunTask() ? null : french ? "IMPRESSION ÉCHOUÉE" : "PRINTING FAILED";
        }

        /// <summary>
        /// Saisie d'un pourcentage de remise entre 0 et 100.
        /// </summary>
        private async Task<double?> AskDiscountPercentAsync(string title, string prompt)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            // When GetValue gives a Qty, it is used as the percentage without a prompt; the number
            // prompt opens only when it is null.
            double? percent = GetValue().Qty;
            percent ??= await ViewModelService.AskNumberAsync(french ? "Remise (%)" : "Discount (%)", prompt, "0", true, false, false);
            if (percent is null)
            {
                return null;
            }
            // NaN and infinities are refused along with anything outside the closed range: 0 and
            // 100 pass, while 100.5 or -1 show the info message and return null, just like a
            // cancelled prompt.
            if (!double.IsFinite(percent.Value) || percent < 0 || percent > 100)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    french ? "Saisir un pourcentage entre 0 et 100." : "Enter a percentage between 0 and 100.", null, "OK");
                return null;
            }
            return percent;
        }

        /// <summary>
        /// Returns true only when the register answers with an order and a Result of 0 or 1; in any
        /// other case a message has already been shown and the caller must stop.
        /// </summary>
        private async Task<bool> SaveOrderOnRegisterAsync(string title, OpSalesOrder order)
        {
            /// <summary>Le ticket exact est envoyé au tiroir et le ticket rendu remplace celui de
            /// la tablette. Modification forcée : l'action en cours appartient à cette même
            /// commande.</summary>
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            SalesOrderMobileObject saved = null;
            // CreateOpenOrderSaveRequest builds the save request from this order; the failure
            // callback does nothing, so a failed call leaves saved null.
            await CallApiAsync(() => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(CreateOpenOrderSaveRequest(order)),
                nameof(SaveOrderOnRegisterAsync), data => saved = data, (_, _) => { });

            // Only Result values 0 and 1 count as success; any other value, or a missing
            // SalesOrder, leads to the message, which uses the register's ErrorMessage when it
            // sent one.
            if (saved?.SalesOrder is not null && saved.Result is 0 or 1)
            {
                // The register's saved copy is applied to the tablet's order before the gesture
                // runs.
                ApplyServerOrder(order, saved);
                return true;
            }

            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                saved?.ErrorMessage ?? (french ? "La caisse n'a pas enregistré le ticket." : "The register did not save the order."),
                null, "OK");
            return false;
        }

        /// <summary>
        /// Geste exécuté par la caisse : le ticket exact part au tiroir, le geste s'y exécute,
        /// puis le ticket est rechargé si demandé.
        /// </summary>
        private async Task<SalesOrder> RunOrderGestureAsync(string title, OpSalesOrder order,
            Func<Task<ApiResult<SalesOrderGestureResult>>> gesture, bool reload = true)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            // Login and machine name are read once here and reused for the reload call at the end.
            string userLogin = ViewModelService.UserService.GetCurrentUserLogin();
            string machine = ViewModelService.PosMachineService.GetCurrentPosMachineName();

            // Saving first makes the register work on the tablet's exact ticket; a failed save has
            // already shown its message, so this returns null without another one.
            if (!await SaveOrderOnRegisterAsync(title, order))
            {
                return null;
            }

            string refusal = null;
            SalesOrderGestureResult result = null;
            // The failure callback turns the API message into text through
            // ApiMessages.RefusalText; the success callback keeps the gesture result.
            await CallApiAsync(gesture, nameof(RunOrderGestureAsync), data => result = data, (message, _) => refusal = ApiMessages.RefusalText(message));

            SalesOrder done = result?.SalesOrder;
            // A result without an order is a failure; the message used is the result's
            // ErrorMessage, else the refusal text, else a generic line.
            if (done is null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                    result?.ErrorMessage ?? refusal ?? (french ? "La caisse n'a pas exécuté le geste." : "The register did not carry out the action."),
                    null, "OK");
                return null;
            }

            // With reload false the caller gets the register's order, and the tablet keeps the
            // ticket as saved before the gesture.
            if (!reload)
            {
                return done;
            }

            /// <summary>Rechargement du ticket de la caisse : l'état du poste est celui du
            /// tiroir après le geste.</summary>
            SalesOrderMobileObject reloaded = null;
            // The reload opens the same order for editing again through
            // BeginEditSalesOrderApiAsync in Lost_Focus merge mode, under the login and machine
            // read at the start.
            await CallApiAsync(() => ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(order.SalesOrder, EMergeMode.Lost_Focus, userLogin, machine),
                nameof(RunOrderGestureAsync), data => reloaded = data, (_, _) => { });

            if (reloaded?.SalesOrder is not null && reloaded.Result is 0 or 1)
            {
                ApplyServerOrder(order, reloaded);
            }
            else
            {
                // The gesture already happened on the register, so a failed reload only tells the
                // user to reopen the ticket; the method still returns the gesture's order.
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    french ? "GESTE APPLIQUÉ : ROUVRIR LE TICKET DEPUIS LES COMMANDES EN COURS POUR LE VOIR." : "DONE: REOPEN THE ORDER FROM OPEN ORDERS TO SEE IT.",
                    null, "OK");
            }

            return done;
        }

        /// <summary>
        /// Type de vente : pour un ticket en ligne non vide, le changement est confié à la
        /// caisse ; sinon il est appliqué au ticket local.
        /// </summary>
        [RelayCommand]
        private void ChangeSalesType()
        {
            // Without a current ticket the command ends after an info dialog.
            if (PosContext?.OpSalesOrder?.SalesOrder == null)
            {
                ViewModelService.ShowInfoDialog("INFORMATION", "PAS DE COMMANDE EN COURS", "OK");
                return;
            }
            User user = ViewModelService.UserService.GetCurrentUser();
            // onRegister is fixed before the dialog opens: an online ticket with at least one cart
            // line sends the change to the register and tells the workflow not to apply it
            // locally; an offline or empty ticket is changed locally.
            bool onRegister = OpSalesOrder is { SalesOrder: { IsOffline: false } } && CartItems.Count > 0;
            ChangeSalesTypeWorkflow vm = new ChangeSalesTypeWorkflow(this, user, OpSalesOrder, PosAppearanceConfig.General.Palette, applyLocally: !onRegister);
            vm.Run(result =>
            {
                // Only a true result acts; false or null leave the ticket as it is. The register
                // path starts ChangeSalesTypeOnRegisterAsync with the type picked in the dialog
                // and does not wait for it.
                if (result == true && onRegister)
                {
                    FireAndForget.Forget(ChangeSalesTypeOnRegisterAsync(vm.SelectedSalesType), "ChangeSalesType");
                }
                else if (result == true)
                {
                    // Local path: the workflow's edited SalesOrder replaces the one in
                    // OpSalesOrder, then the change notice and the two refreshes update the sales
                    // type display and the detail lines.
                    if (OpSalesOrder != null)
                    {
                        OpSalesOrder.SalesOrder = vm.SalesOrder;
                    }
                    OnPropertyChanged(nameof(OpSalesOrder));
                    RefreshCurrentSalesType();
                    RefreshSalesOrderDetailModels();
                }
            });
        }

        /// <summary>
        /// Mode tarif ticket : permission usage uniquement.
        /// </summary>
        [RelayCommand]
        private async Task ChangePriceType()
        {
            // A refused security check leaves the price type unchanged.
            SecurityCheckWorkflow security = SecurityCheckWorkflow.ForPriceTypeChange(this, PosContext?.OpSalesOrder?.SalesOrder, IsAdmin);
            if (!await security.RunAsync())
            {
                return;
            }
            // With no pricing options, or no next type returned, nothing changes; after a change
            // the current product page, if any, is passed to ProductPageModelTouch.
            PricingOptions pricing = ViewModelService.SystemConfigurationStateService.GetPricingManagerSystemConfiguration().PricingOptions;
            if (pricing != null)
            {
                /// <summary>Cycle dans l'ordre du paramétrage du POS.</summary>
                PriceTypeMode next = pricing.GetNextPriceType(CurrentPriceType.Id);
                if (next != null)
                {
                    CurrentPriceType = next;
                    if (CurrentProductPageModel != null)
                    {
                        ProductPageModelTouch(CurrentProductPageModel);
                    }
                }
            }
        }

        /// <summary>
        /// Type de vente : ticket, puis emplacement, puis paramétrage par défaut.
        /// </summary>
        private SalesType GetDefaultSalesType()
        {
            // The first source found wins: the ticket's sales type code, then the sales location's
            // type id, then the configuration.
            SalesType salesType = null;
            if (SalesOrder != null)
            {
                salesType = ViewModelService.SalesTypeService.GetSalesTypeByCode(SalesOrder.SalesTypeCode);
            }
            else if (SalesLocationItem != null)
            {
                salesType = ViewModelService.SalesTypeService.GetSalesTypeId(SalesLocationItem.SalesTypeId);
            }
            else if (string.IsNullOrEmpty(ViewModelService.SystemConfigurationStateService.GetDefaultSalesTypeManager().DefaultSalesTypeName))
            {
                // An empty default sales type name in the configuration means the direct type
                // (DIR_Id) is used.
                salesType = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.DIR_Id);
            }
            else
            {
                // On this path GetDefaultSalesTypes must return at least one type, since First
                // throws on an empty array.
                SalesType[] defaults = ViewModelService.SalesTypeService.GetDefaultSalesTypes();
                /// <summary>Plusieurs types par défaut : le premier si le type direct est en mode
                /// caisse, sinon le type direct.</summary>
                if (defaults.Length > 1)
                {
                    SalesType direct = ViewModelService.SalesTypeService.GetSalesTypeId(SalesType.DIR_Id);
                    salesType = direct.SalesTypeModeId == SalesTypeMode.SPEMP.Id ? defaults.First() : direct;
                }
                else
                {
                    // A single default type is used as it is.
                    salesType = defaults.First();
                }
            }
            return salesType;
        }

        /// <summary>
        /// Précondition de modification d'un ticket : ticket courant, non édité par un autre
        /// appareil, ni archivé ni clôturé.
        /// </summary>
        private Task<bool> CanEditOrderAsync(OpSalesOrder order, string title)
        {
            // Full edit: there is no settled test, but Archivage and any status above
            // Encaissement_Integral are refused; a status equal to Encaissement_Integral still
            // passes.
            return CanEditOrderCoreAsync(order, title, onlyUntilSettled: false);
        }

        /// <summary>
        /// Fiche ventes (client + commentaires) : ticket encore MODIFIABLE. Après
        /// encaissement intégral la fiche est en LECTURE SEULE.
        /// </summary>
        private Task<bool> CanEditOrderInfoAsync(OpSalesOrder order, string title)
        {
            // Info edit: after the ownership checks only the settled test applies, so any status
            // at or above Encaissement_Integral is refused as settled.
            return CanEditOrderCoreAsync(order, title, onlyUntilSettled: true);
        }

        private async Task<bool> CanEditOrderCoreAsync(OpSalesOrder order, string title, bool onlyUntilSettled)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            ESalesStatus status = order.SalesOrder.Status;
            /// <summary>Réglé : encaissement intégral atteint, ou paiements présents sans reste
            /// dû.</summary>
            bool settled = (int)status >= (int)ESalesStatus.Encaissement_Integral
                || (order.SalesOrderPayments.Count > 0 && order.SalesOrder.TotalRemainDue <= 0);
            // Checks run in order and the first match gives the text: ticket no longer current,
            // ticket in read mode (showing the editing machine's name), then either the settled
            // test alone or the archive and closed tests. For example, a ticket with one payment
            // and TotalRemainDue 0 but a lower status is refused for info edits yet can pass the
            // full-edit checks.
            string refusal = !ReferenceEquals(OpSalesOrder, order)
                ? (french ? "LE TICKET A CHANGÉ, RECOMMENCER." : "THE ORDER HAS CHANGED, TRY AGAIN.")
                /// <summary>Un autre appareil possède le ticket.</summary>
                : order.IsReadMode ? (french
                    ? "COMMANDE EN COURS D'EDITION PAR UNE AUTRE MACHINE (" + order.SalesOrder.EditPosMachineName + ")."
                    : "ORDER BEING EDITED BY ANOTHER MACHINE (" + order.SalesOrder.EditPosMachineName + ").")
                : onlyUntilSettled
                    ? (settled ? (french
                        ? "Ce ticket est entièrement réglé : il ne se modifie plus."
                        : "This order is fully paid: it can no longer be edited.") : null)
                : (int)status >= (int)ESalesStatus.Archivage ? (french ? "LE TICKET EST ARCHIVEE." : "THE ORDER IS ARCHIVED.")
                : (int)status > (int)ESalesStatus.Encaissement_Integral ? (french ? "LE TICKET EST CLOTUREE." : "THE ORDER IS CLOSED.")
                : null;
            // A refusal is shown in an info box and returns false before the security check.
            if (refusal != null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, refusal, null, "OK");
                return false;
            }

            /// <summary>Contrôle de sécurité : rôle serveur, puis validation automatique dès
            /// l'encaissement validé ; contournement administrateur autorisé.</summary>
            return await new SecurityCheckWorkflow(this, title, order.SalesOrder, [
                    new SecurityRequirement(ESalesTypeRoleFlag1.Server),
                    new SecurityRequirement(ESalesTypeRoleFlag1.AutoApprouval, null, status >= ESalesStatus.EncaissementValide)
                ], IsAdmin).RunAsync();
        }

        /// <summary>
        /// Refus de modification du nombre de couverts du ticket, null quand elle est permise.
        /// </summary>
        private static string GuestCountRefusal(SalesOrder order, bool french)
        {
            // A null order gives null, so the caller sees no refusal.
            if (order is null)
            {
                return null;
            }
            // Tests run in order and the first match gives the text: guest count set by products,
            // cancellation (flag or cancel date), customer account operation (type "Compte" or
            // flag), a proof number, a negative ticket created from it, then the ticket being
            // negative itself.
            if (order.IsProductGuestCount)
            {
                return french ? "NOMBRE DE COUVERTS DEFINI PAR LES PRODUITS" : "GUEST COUNT DEFINED BY PRODUCTS";
            }
            if (order.IsCancelled || order.CanceledDate.HasValue)
            {
                return french ? "IMPOSSIBLE, LE TICKET A ETE ANNULE" : "NOT POSSIBLE, THE ORDER WAS CANCELLED";
            }
            if (order.SalesOrderType == "Compte" || order.IsCustomerAccountTransaction)
            {
                return french ? "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT" : "NOT POSSIBLE, IT IS A CUSTOMER ACCOUNT OPERATION";
            }
            if (!string.IsNullOrEmpty(order.ProofNumber))
            {
                return french ? "IMPOSSIBLE, DES JUSTIF ONT ETE CREES" : "NOT POSSIBLE, PROOFS WERE CREATED";
            }
            if (order.IsNegativeSalesOrderCreated)
            {
                return french ? "IMPOSSIBLE, UN TICKET NEGATIF A ETE CREE" : "NOT POSSIBLE, A NEGATIVE ORDER WAS CREATED";
            }
            if (order.IsNegativeSalesOrder)
            {
                return french ? "IMPOSSIBLE, C'EST UN TICKET NEGATIF" : "NOT POSSIBLE, IT IS A NEGATIVE ORDER";
            }
            // Null means the guest count may be changed.
            return null;
        }
    }
}
