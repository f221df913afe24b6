/*
 * Handles corrections to closed tickets and the customer link of the open order at the point of
 * sale: cancelling a ticket with a negative ticket, issuing a bill, changing or removing a closed
 * ticket's customer, and editing the current order's information and customer. Each public
 * correction method takes the operator through its dialogs in order (availability check, plan or
 * customer lookup, choices, confirmation), sends one request to the sales order service and turns
 * the outcome into a short status string for the caller. AskCustomerAsync is shared by the bill,
 * customer correction and customer picking flows. The command handlers work on OpSalesOrder and
 * check after each awaited dialog that it is still the same order before changing it.
 */
namespace SelvoLio.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;


    public partial class PosOrderViewModel : BasePosPageViewModel
    {
        // ── Annulation et corrections des tickets clôturés (PELTARIX) ──

        // Annule un ticket clôturé par un ticket négatif : remboursement des encaissements ou écritures inversées.
        // Un ticket d'hôtel lié passe toujours par remboursement.
        public async Task<string> RefundAsync(SalesOrder order)
        {
            // The HasRefund gate comes before any service call, so nothing is fetched when
            // cancellation is unavailable.
            if (!AppHost.HasRefund)
                return "⚠ Annulation impossible sur PELTARIX";
            // The cancellation plan drives the rest of the method: Refusal, ReverseOnly,
            // HasHotelTransfer, IsMixed, CanRefundOnAccount and RefundAmount all come from it.
            var planResult = await ViewModelService.SalesOrderService.GetCancellationPlanAsync(new CancellationPlanRequest { SalesOrderId = order.SalesOrderId });
            // A failed call and a successful call with null data are handled the same way and
            // produce the same message.
            var planData = planResult.IsSuccess ? planResult.Data : null;
            if (planData is null) return "⚠ Plan d'annulation indisponible";
            // Annulation refusée : la raison s'affiche, sans accès à la suite
            var refusal = planData.Refusal;
            // A non-null refusal text is shown as an error dialog, and the method stops before any
            // security check or choice.
            if (refusal != null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Annulation du ticket", refusal);
                return "⚠ Annulation refusée";
            }
            var session = ViewModelService.UserService.GetCurrentUser();
            // The Data of the configuration result is read directly, with no success check.
            bool roleSecure = ViewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity;
            // Annulation de ticket est maintenant un droit (défaut = ADMIN, rétro-compat = UseRoleSecurity+ADMIN)
            var cfgManager = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager();
            var security = cfgManager.Options;
            // isAdmin can only be true when role security is on. With UseRoleSecurity off, an
            // admin session still counts as non-admin for the code check below.
            bool isAdmin = roleSecure && session != null && session.IsAdmin;
            // With role security on, a non-admin is refused outright unless cancellation is
            // secured by a code. When it is secured, the code entry below decides instead.
            if (roleSecure && !isAdmin && !security.IsCancelSalesOrderSecured)
            {
                await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService);
                return "Vous n'avez pas accès à cette fonctionnalité";
            }
            // Le droit d'accès est demandé avant le choix du mode d'annulation
            var security2 = new SecurityCheckWorkflow(this, "Annulation du ticket", null,
                [new SecurityRequirement(null, FunctionSecurityLock.CancelSalesOrder(security), true)], IsAdmin);
            // The code is requested only for a non-admin when cancellation is secured. Example:
            // role security off and cancellation secured gives isAdmin false, so RunAsync runs.
            // security2 is built in every case, and its EnteredCode is sent with the creation
            // request whether or not RunAsync ran.
            if (!isAdmin && security.IsCancelSalesOrderSecured && !await security2.RunAsync())
                return "Annulation abandonnée";

            // refund chooses between returning the collected payments in a chosen mode and
            // inverting the entries. It is set by whichever of the three branches below applies.
            bool refund = false;
            // Écritures inversées seules : information puis confirmation, aucun mode de paiement
            if (planData.ReverseOnly)
            {
                // A reverse-only plan needs only an information confirmation. refund stays false,
                // so no payment mode is asked for.
                if (await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "Annulation du ticket",
                    planData.InfoMessage, confirmButtonText: "CONTINUER", cancelButtonText: "ANNULER") != true)
                    return "Annulation abandonnée";
            }
            else if (planData.HasHotelTransfer)
                refund = true;
            else
            {
                // Mode d'annulation explicite : remboursement des encaissements ou inversion des écritures
                var refundChoice = await ViewModelService.AskChoiceAsync("Annulation du ticket",
                    $"Ticket {order.ReceiptNumber} : {SystemConfig.FormatAmount(order.TotalDue)}",
                    choices: [new ChoiceItem { Name = "REMBOURSER", Value = RefundDepositsChoice }, new ChoiceItem { Name = "ÉCRITURES À L'ENVERS", Value = "REVERSE" }],
                    initialValue: null);
                // Dismissing the choice dialog abandons the cancellation.
                if (refundChoice is null)
                    return "Annulation abandonnée";
                // Only the RefundDepositsChoice value selects a refund. "REVERSE", or any other
                // value, means inverted entries.
                refund = refundChoice.Value == RefundDepositsChoice;
                // A mixed plan needs one more confirmation, shown with the plan's mixed message,
                // and only when refunding. Choosing inverted entries skips it.
                if (refund && planData.IsMixed
                    && await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "Annulation du ticket",
                        planData.GetMixedMessage(SystemConfig.FormatAmount), confirmButtonText: "CONTINUER", cancelButtonText: "ANNULER") != true)
                    return "Annulation abandonnée";
            }
            // mode stays null for inverted entries, so RefundPaymentType is sent as null and the
            // operation text does not name a payment mode.
            ChoiceItem? mode = null;
            if (refund)
            {
                // Only payment types usable at this station that the plan accepts as refund modes
                // are kept. The plan's CanRefundOnAccount flag is passed to the filter.
                var usable = ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true)
                    .Where(pt => CancellationPlan.IsRefundMode(pt.Type, planData.CanRefundOnAccount)).ToList();
                // Remboursement sur compte client : le mode CL est ajouté depuis le catalogue s'il n'est pas utilisable au poste
                if (planData.CanRefundOnAccount && usable.All(pt => pt.Type != "CL"))
                {
                    // When refunding to the customer account is allowed but no usable type has the
                    // code "CL", that type is searched for by id in the full catalogue and
                    // appended. If it is not there, the error is logged, shown, and the
                    // cancellation stops.
                    if (ViewModelService.PaymentTypeService.GetPaymentTypes(false).Any(pt => pt.PaymentTypeId == PaymentType.CL_Id))
                        usable.Add(ViewModelService.PaymentTypeService.GetPaymentTypeById(PaymentType.CL_Id));
                    else
                    {
                        ViewModelService.Logger.LogError("Remboursement : mode compte client absent du catalogue");
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Annulation du ticket",
                            "Mode compte client absent du catalogue. Remboursement indisponible.");
                        return "⚠ Annulation indisponible";
                    }
                }
                // An empty list at this point, even after the account mode step, means no refund
                // can be made.
                if (usable.Count == 0)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Annulation du ticket",
                        "Aucun mode de remboursement disponible.");
                    return "⚠ Annulation indisponible";
                }
                // The label falls back to the type code when it is blank. Value carries the type
                // code, which becomes RefundPaymentType in the request.
                var choices = usable.Select(pt => new ChoiceItem
                {
                    Name = string.IsNullOrWhiteSpace(pt.Label) ? pt.Type : pt.Label,
                    Value = pt.Type,
                    BackColor = pt.BackColor,
                    ForeColor = pt.ForeColor
                }).ToList();
                // The dialog title shows the plan's refund amount, and the plan's
                // AccountModeMessage is the message. Dismissing it abandons the cancellation.
                mode = await ViewModelService.AskChoiceAsync(
                    $"REMBOURSEMENT DE {SystemConfig.FormatAmount(planData.RefundAmount)} : CHOISIR LE TYPE DE RÈGLEMENT",
                    planData.AccountModeMessage,
                    choices: choices,
                    initialValue: null);
                if (mode is null)
                    return "Annulation abandonnée";
            }

            // This text appears both in the reason prompt and in the final status. A refund reads
            // "remboursé <formatted amount> en <mode name>", and inverted entries read "à
            // l'envers".
            var operation = refund ? $"remboursé {SystemConfig.FormatAmount(planData.RefundAmount)} en {mode?.Name}" : "à l'envers";
            // The reason is the last confirmation before the definitive numbered ticket is
            // created. A null result abandons the cancellation, and any other result is sent as
            // Reason.
            var reason = await ConfirmReasonAsync("Annulation du ticket",
                $"Créer un ticket négatif de {order.ReceiptNumber} ({operation}), numéroté et définitif.", EPreparedMessageType.RefundATicket);
            if (reason is null)
                return "Annulation abandonnée";

            // Création du ticket négatif par l'API, avec le remboursement éventuel
            var userLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;
            // Login and machine name fall back to empty strings. The same two values are reused
            // for the print request.
            var machineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
            // One request creates the negative ticket and, when refund is true, records the refund
            // in the chosen mode.
            var refund_result = await ViewModelService.SalesOrderService.CreateNegativeSalesOrderAsync(new CreateNegativeSalesOrderRequest
            {
                SalesOrderId = order.SalesOrderId,
                Reason = reason,
                Refund = refund,
                RefundPaymentType = mode?.Value,
                UserLogin = userLogin,
                PosMachineName = machineName,
                SecurityCode = security2.EnteredCode
            });
            // A failed call and null data both end here. No dialog is shown for this case, unlike
            // a null NegativeSalesOrder.
            var result = refund_result.IsSuccess ? refund_result.Data : null;
            if (result is null)
                return "⚠ Annulation indisponible";
            var negative = result.NegativeSalesOrder;
            // A result without a negative ticket is a refusal. Its ErrorMessage, or a default
            // text, is shown.
            if (negative is null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Annulation du ticket",
                    result.ErrorMessage ?? "Annulation refusée par la caisse.");
                return "⚠ Annulation refusée";
            }
            // From here on the negative ticket exists. Later failures only add warnings to this
            // text and never undo the cancellation.
            var done = $"Ticket négatif {negative.ReceiptNumber} créé ({operation})";
            // Ticket négatif d'une facture : l'avoir est émis automatiquement, l'impression passe par la facture du ticket
            if (negative.HasBill)
                return done + ", avoir automatique émis : à imprimer depuis la facture du ticket";
            // The try covers printing only. Any exception there is logged with the negative
            // ticket's id and reported as a print warning, since the ticket itself is already
            // created.
            try
            {
                var print_result = await ViewModelService.SalesOrderService.ClientPrintReceiptAsync(new ClientPrintReceiptRequest
                {
                    SalesOrderId = negative.SalesOrderId,
                    PrintUserLogin = userLogin,
                    PrintPosMachineName = machineName
                });
                var printed = print_result.IsSuccess ? print_result.Data : null;
                // Null print data or a device error counts as a failed print, and the embedded
                // printer is not tried.
                if (printed is null || printed.HasDeviceError) return done + ", ⚠ impression échouée";
                var ok = printed.IsPrinted;
                // With the embedded printer and at least one text item, the local print workflow's
                // outcome replaces IsPrinted. Example: IsPrinted false with three text items and a
                // successful workflow gives ok true.
                if (ViewModelService.SettingsService.UseEmbeddedPrinter && printed.TextItems is { Count: > 0 })
                    ok = await new ReceiptPrintWorkflow(printed.TextItems, this).RunTask();
                return ok ? done : done + ", ⚠ impression échouée";
            }
            catch (Exception ex)
            {
                ViewModelService.Logger.LogError(ex, "Impression du ticket négatif {SalesOrderId}", negative.SalesOrderId);
                return done + ", ⚠ impression échouée";
            }
        }

        /// <summary>
        /// The generated SelectInformationCommand is also run from the customer account menu's
        /// "INFORMATION" entry. The order's free-text information is edited in a text dialog
        /// prefilled with its current value.
        /// </summary>
        [RelayCommand]
        async Task SelectInformation()
        {
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            var title = french ? "Information commande" : "Order information";
            var order = OpSalesOrder;
            // Nothing is asked when there is no current order or CanEditOrderInfoAsync refuses the
            // edit.
            if (order is null || !await CanEditOrderInfoAsync(order, title)) return;
            var value = await ViewModelService.AskTextAsync(title, order.SalesOrder.Information ?? string.Empty, true,
                order.SalesOrder.DisplayName, keyboardType: ESystemKeyboardType.Text);
            // A dismissed dialog, or a different current order after the dialog, discards the
            // entered text so it cannot land on another order.
            if (value is null || OpSalesOrder != order) return;
            order.SalesOrder.Information = value;
            // The order's derived properties are recomputed offline, then the view is told that
            // SalesOrder changed so the new information is displayed.
            ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
            OnPropertyChanged(nameof(SalesOrder));
        }

        // Saisie d'un login client : recherche client du pad si disponible, sinon boîte de saisie
        async Task<PadDialogHost.CustomerSelection?> AskCustomerAsync(string title, string fallbackMessage, string initialLogin, string? forLabel = null)
        {
            ViewModelService.UserPermissions.Observe(UserPermission.SelectCustomer, true, "Pos.SelectCustomer");
            // The completion source joins two callback-based dialogs into one awaitable result.
            // RunContinuationsAsynchronously keeps the awaiting code from running inline inside
            // the dialog callback.
            var entry = new TaskCompletionSource<PadDialogHost.CustomerSelection?>(TaskCreationOptions.RunContinuationsAsynchronously);
            _PadDialogHost.UsePalette(PosAppearanceConfig.General.Palette);
            // When the pad cannot show its customer search, a text dialog prefilled with
            // initialLogin is used instead. Only a confirmed entry yields a selection, holding the
            // trimmed login with no created customer. A cancel yields null.
            if (!_PadDialogHost.TryShowCustomerSearch(selection => entry.TrySetResult(selection), forLabel, OpenCustomerManagementAsync))
                await ViewModelService.ShowEditorInputDialog(title, fallbackMessage, initialLogin, ESystemKeyboardType.Text,
                    callback: (result, value) => entry.TrySetResult(result == true ? new PadDialogHost.CustomerSelection(value?.Trim() ?? string.Empty) : null));
            // TrySetResult keeps the first result only, so a second callback from the same dialog
            // has no effect.
            return await entry.Task;
        }

        // ── Facture (PELTARIX) : document définitif numéroté, avec envoi mail optionnel ──

        public async Task<string> IssueBillAsync(SalesOrder order)
        {
            // The HasClosedTicketEdits gate also guards ChangeCustomerAsync.
            if (!AppHost.HasClosedTicketEdits) return "⚠ Facture impossible sur PELTARIX";
            string? error = null;
            // Client déjà lié : la facture passe par sa fiche. Sinon login à saisir, contrôlé avant de lier le ticket au client.
            Brimera.Objects.Customer? customer = null;
            // A ticket that already has a customer login skips the customer dialog and uses that
            // login.
            var login = order.CustomerLogin;
            if (string.IsNullOrWhiteSpace(login))
            {
                var selection = await AskCustomerAsync("Facture", "Login du client existant", string.Empty);
                // A cancelled selection or an empty login cancels the bill before anything is
                // created.
                if (selection is null || selection.Login.Length == 0) return "Facture annulée";
                login = selection.Login;
                // A customer just created in the pad search is used as is, which skips the lookup
                // below.
                customer = selection.CreatedCustomer;
            }
            // The login is looked up only when no created customer is at hand. The API error
            // message, if any, is kept for the dialog below.
            if (customer is null)
                await CallApiAsync(() => _CustomerService.GetCustomerByLoginAsync(login), nameof(IssueBillAsync),
                    data => customer = data, (message, _) => error = message);
            // A missing customer, or one with a blank login, stops the bill before the email
            // prompt or any numbering.
            if (customer is null || string.IsNullOrWhiteSpace(customer.Login))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Facture",
                    error ?? "Client introuvable. Facture non créée.");
                return "⚠ Client introuvable";
            }
            // L'adresse servant à l'envoi est confirmée ou complétée ici, avant de numéroter quoi que ce soit. Vide, la facture est produite sans envoi.
            var emailInput = await ViewModelService.AskTextAsync("Facture", customer.Email ?? string.Empty, true,
                $"Adresse mail de {customer.Login} pour envoyer la facture (vide : pas d'envoi)", keyboardType: ESystemKeyboardType.Mail);
            // Cancelling the email prompt cancels the bill. An empty or whitespace entry becomes
            // an empty address, which means no mail is sent.
            if (emailInput is null) return "Facture annulée";
            var email = emailInput.Trim();
            // The confirmation dialog reports through a callback, so its answer is awaited through
            // this completion source. Only an explicit true creates the bill.
            var confirmed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            await ViewModelService.ShowConfirmDialog("Facture",
                $"Créer la facture du ticket {order.ReceiptNumber} pour {customer.Login} ?",
                "Elle est numérotée et ne pourra plus être modifiée, puis imprimée" + (email.Length > 0 ? $" et envoyée à {email}." : "."),
                "ANNULER", "CRÉER", f => confirmed.TrySetResult(f == true));
            if (!await confirmed.Task) return "Facture annulée";

            // L'API numérote, lie le client, imprime et envoie le mail
            var isEmbedded = ViewModelService.SettingsService.UseEmbeddedPrinter;
            // CustomerLogin is sent only when the ticket had no customer, so the service links the
            // chosen one. Otherwise null is sent and the existing link is kept. WithTextItems asks
            // for printable text only when the embedded printer is used.
            var result_result = await ViewModelService.SalesOrderService.IssueBillAsync(new IssueBillRequest
            {
                SalesOrderId = order.SalesOrderId,
                CustomerLogin = string.IsNullOrWhiteSpace(order.CustomerLogin) ? customer.Login : null,
                Email = email,
                PrintBill = true,
                WithTextItems = isEmbedded,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty
            });
            var result = result_result.IsSuccess ? result_result.Data : null;
            if (result is null) return "⚠ Facture indisponible";
            // An already billed ticket returns the existing bill number without an error dialog.
            if (result.Status == ECreateSalesOrderBillStatus.AlreadyBilled)
                return $"Ce ticket a déjà sa facture {result.BillNumber}";
            // Any other non-success status is shown with the service's ErrorMessage, or a default
            // text.
            if (result.Status != ECreateSalesOrderBillStatus.Success)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Facture",
                    result.ErrorMessage ?? "Facture refusée par la caisse.");
                return "⚠ Facture refusée";
            }

            // Status parts are joined with commas. Example: embedded printing that succeeds, plus
            // an entered address with no MailError, gives "Facture <number> créée, imprimée,
            // envoyée à <address>".
            var done = new List<string> { $"Facture {result.BillNumber} créée" };
            // Print branches are checked in order: local printing of returned text items, then a
            // reported PrintError, then a plain note for a non-embedded printer. Embedded printing
            // with no text items and no PrintError adds no print part.
            if (isEmbedded && result.TextItems is { Count: > 0 })
                done.Add(await new ReceiptPrintWorkflow(result.TextItems, this).RunTask() ? "imprimée" : "⚠ impression échouée");
            else if (result.PrintError is { } ip) done.Add($"⚠ impression échouée : {ip}");
            else if (!isEmbedded) done.Add("envoyée à l'imprimante");
            // The mail part is added only when an address was entered, and it reports MailError
            // when one is present.
            if (email.Length > 0)
                done.Add(result.MailError is { } e ? $"⚠ mail non envoyé : {e}" : $"envoyée à {email}");
            return string.Join(", ", done);
        }

        // Correction du client d'un ticket clôturé : association à un autre client ou retrait, après confirmation
        public async Task<string> ChangeCustomerAsync(SalesOrder order)
        {
            // The HasClosedTicketEdits gate applies here as well, and no dialog is shown when it
            // is off.
            if (!AppHost.HasClosedTicketEdits) return "⚠ Correction impossible sur PELTARIX";
            bool remove = false;
            // Removal is offered only when the ticket already has a customer. A ticket without one
            // goes straight to picking a customer.
            if (!string.IsNullOrWhiteSpace(order.CustomerLogin))
            {
                var choice = await ViewModelService.AskChoiceAsync("Corriger le client", $"Ticket {order.ReceiptNumber}", initialValue: null,
                    choices: [
                        new ChoiceItem { Name = "ASSOCIER A UN AUTRE CLIENT", Value = "CLIENT" },
                        new ChoiceItem { Name = $"RETIRER DU COMPTE CLIENT {order.CustomerLogin}", Value = "RESET" }
                    ]);
                if (choice is null) return "Correction abandonnée";
                // Any value other than "RESET" means association with another customer.
                remove = choice.Value == "RESET";
            }
            // login stays empty for a removal, and the empty login is what the request sends to
            // detach the customer.
            var login = string.Empty;
            if (!remove)
            {
                // The search is prefilled with the current login. A cancel or a blank login
                // abandons the correction.
                var selection = await AskCustomerAsync("Corriger le client", "Login du client existant", order.CustomerLogin ?? string.Empty);
                if (selection is null || string.IsNullOrWhiteSpace(selection.Login)) return "Correction abandonnée";
                login = selection.Login;
            }
            var confirmed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The question names the current customer for a removal and the new login for an
            // association. Only an explicit true proceeds.
            await ViewModelService.ShowConfirmDialog("Corriger le client",
                remove ? $"Retirer le client {order.CustomerLogin} du ticket ?" : $"Associer le ticket {order.ReceiptNumber} au client {login} ?",
                null, "ANNULER", "VALIDER", result => confirmed.TrySetResult(result == true));
            if (!await confirmed.Task) return "Correction abandonnée";
            // The login entered here is sent with no lookup of the customer beforehand.
            var result_result = await ViewModelService.SalesOrderService.ChangeSalesOrderCustomerAsync(new ChangeSalesOrderCustomerRequest
            {
                SalesOrderId = order.SalesOrderId,
                CustomerLogin = login
            });
            // A failed call and null data both return without a dialog.
            var result = result_result.IsSuccess ? result_result.Data : null;
            if (result is null) return "⚠ Correction indisponible";
            // A result without a sales order is a refusal, and its ErrorMessage is shown in an
            // error dialog.
            if (result.SalesOrder is null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "Corriger le client", result.ErrorMessage);
                return "⚠ Correction refusée";
            }
            // The status names the new login, or "retiré" for a removal.
            return $"Ticket {order.ReceiptNumber} : client {(remove ? "retiré" : login)}";
        }

        // Client du ticket : menu du compte client lié avec les gestes de table, sinon sélection du client
        [RelayCommand]
        async Task SelectCustomer()
        {
            // The language only selects dialog texts. It is passed on so the menu and picker use
            // the same language.
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            var title = french ? "Client du ticket" : "Order customer";
            var order = OpSalesOrder;
            if (order is null) return;
            // Gestes de table avec un client déjà lié : menu du compte client
            if (AppHost.HasTableGestures && !string.IsNullOrWhiteSpace(order.SalesOrder.CustomerLogin))
            {
                // The menu is opened without the CanEditOrderInfoAsync check. Only its "REMOVE"
                // and "CHANGE" entries run that check.
                await RunCustomerMenuAsync(order, french, title);
                return;
            }
            // Without table gestures, or when no customer is linked, the edit check runs before
            // the customer picker opens.
            if (!await CanEditOrderInfoAsync(order, title)) return;
            await PickCustomerAsync(order, french, title);
        }

        // Menu du compte client lié : détacher, changer, fiche, information, récompense
        async Task RunCustomerMenuAsync(OpSalesOrder order, bool french, string title)
        {
            // The caller opens this menu only when CustomerLogin is non-blank, which justifies the
            // null-forgiving operator.
            var login = order.SalesOrder.CustomerLogin!;
            // CustomerSaleRules supplies the entries, depending on CanUseReward, and their
            // localized labels. Each entry value doubles as the switch key below.
            var choices = CustomerSaleRules.MenuEntries(CanUseReward)
                .Select(entry => new ChoiceItem { Value = entry, Name = CustomerSaleRules.MenuLabel(entry, french) }).ToList();
            var choice = await ViewModelService.AskChoiceAsync(french ? $"COMPTE CLIENT : {login}" : $"CUSTOMER ACCOUNT: {login}", message: null, initialValue: null, choices: choices);
            // A dismissed menu, or a change of current order while it was open, does nothing.
            if (choice is null || OpSalesOrder != order) return;
            switch (choice.Value)
            {
                // Removing links null through LinkCustomerAsync, after the same edit check used
                // for changing the customer.
                case "REMOVE":
                    if (!await CanEditOrderInfoAsync(order, title)) break;
                    await LinkCustomerAsync(order, null); break;
                case "CHANGE":
                    if (!await CanEditOrderInfoAsync(order, title)) break;
                    await PickCustomerAsync(order, french, title); break;
                // Opening the customer file read-only needs no edit check. It uses the login
                // captured before the menu was shown.
                case "ACCOUNT": await ShowCustomerFileAsync(login, startEditing: false); break;
                // Information and reward entries run the generated commands, so those commands
                // apply their own checks.
                case "INFORMATION": await SelectInformationCommand.ExecuteAsync(null); break;
                case "REWARD": await UseRewardCommand.ExecuteAsync(null); break;
            }
        }

        /// <summary>
        /// Picks a customer for the open order. An empty login unlinks the customer, an existing
        /// login is looked up, and a customer created in the pad search is used directly.
        /// </summary>
        async Task PickCustomerAsync(OpSalesOrder order, bool french, string title)
        {
            var selection = await AskCustomerAsync(title,
                french ? "Login du client existant (vide pour détacher)" : "Existing customer login (empty to unlink)",
                order.SalesOrder.CustomerLogin ?? string.Empty, order.SalesOrder.DisplayName);
            // A cancelled dialog, or a different current order afterwards, leaves the link
            // unchanged.
            if (selection is null || OpSalesOrder != order) return;
            var login = selection.Login;
            var customer = selection.CreatedCustomer;
            // Login saisi sans client créé : recherche du client, message d'erreur s'il est introuvable
            if (customer is null && login.Length > 0)
            {
                // The lookup's error message, if any, takes the place of the default "not found"
                // text.
                string? error = null;
                await CallApiAsync(() => _CustomerService.GetCustomerByLoginAsync(login), nameof(SelectCustomer),
                    data => customer = data, (message, _) => error = message);
                // An unknown login leaves the current link as it is and ends the method.
                if (customer is null || string.IsNullOrWhiteSpace(customer.Login))
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                        error ?? (french ? "Client introuvable. Rattachement inchangé." : "Customer not found. Link unchanged."));
                    return;
                }
            }
            // Client créé avec les gestes de table : compléter le compte ou poursuivre la vente, au choix
            var complete = false;
            // The follow-up choice appears only for a customer just created with table gestures.
            // customer is non-null here because it was taken from CreatedCustomer.
            if (AppHost.HasTableGestures && selection.CreatedCustomer is not null)
            {
                var action = await ViewModelService.AskChoiceAsync(french ? $"CHOISIR UNE ACTION APRES CREATION '{customer!.Login}'" : $"CHOOSE AN ACTION AFTER CREATING '{customer!.Login}'",
                    choices:
                    [
                        new ChoiceItem { Value = "COMPLETE", Name = french ? $"COMPLETER LE COMPTE '{customer.Login}'" : $"COMPLETE ACCOUNT '{customer.Login}'" },
                        new ChoiceItem { Value = "CONTINUE", Name = french ? $"POURSUIVRE LA VENTE '{order.SalesOrder.DisplayName}'" : $"CONTINUE SALE '{order.SalesOrder.DisplayName}'" }
                    ],
                    message: null, initialValue: null);
                // Dismissing this choice counts as continuing the sale, so complete stays false.
                complete = action?.Value == "COMPLETE";
                // The order check comes after the choice, so nothing is linked to an order that
                // changed meanwhile.
                if (OpSalesOrder != order) return;
            }
            // A confirmation is asked only without table gestures and for a customer that was not
            // just created. Its text depends on unlinking or linking. Example: table gestures on
            // means no confirmation. A refused confirmation or a changed order stops everything.
            // Afterwards the link is made, and on success with a customer, the file opens for
            // editing or rewards are proposed.
            if (!AppHost.HasTableGestures
                && selection.CreatedCustomer is null
                && await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                    customer is null
                        ? (french ? "Détacher le client de ce ticket ?" : "Unlink this order's customer?")
                        : (french ? $"Rattacher ce ticket au client {customer.Login} ?" : $"Link this order to customer {customer.Login}?"),
                    confirmButtonText: french ? "Oui" : "Yes", cancelButtonText: french ? "Non" : "No",
                    colorPalette: PosAppearanceConfig.General.Palette) != true
                || OpSalesOrder != order)
                return;
            // Rattachement d'abord ; en cas d'échec ou de détachement, rien de plus
            if (!await LinkCustomerAsync(order, customer) || customer is null) return;
            // Compléter : fiche du client ouverte en édition, sinon proposition des récompenses
            if (complete)
                await ShowCustomerFileAsync(customer.Login!, startEditing: true);
            else ProposeRewardsAsync(order);
        }
    }
