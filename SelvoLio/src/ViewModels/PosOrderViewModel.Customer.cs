/*
 * Handles the customer side of the open POS ticket. It links a customer to the ticket and runs the
 * deposit workflow. It opens the customer card or the back-office customers section and dispatches
 * the account operations started from that card. It also asks the register to apply a customer
 * discount and converts a sale into a customer order. These flows share the current OpSalesOrder,
 * the _PadDialogHost that shows the customer card, and the per-order _DepositWorkflows map.
 * Several flows await dialogs or API calls and then check that OpSalesOrder is still the same
 * instance before going on, because the user may have switched tickets in the meantime.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Permissions;
using System.Linq;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
        #region Client de la commande

        /// <summary>
        /// Returns false only when the register refuses the link in synchronised mode; otherwise it
        /// writes the customer onto the ticket and returns true, even when a warning toast follows.
        /// A null customer clears the customer id and sets the login to an empty string.
        /// </summary>
        private async Task<bool> LinkCustomerAsync(OpSalesOrder order, Customer customer)
        {
            // Computed once and reused for the refusal box and both toasts further down.
            bool french = Brimera.ApplicationObjects.BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            // Mode synchronisé : la commande ouverte est déjà portée par la caisse.
            // Le client est envoyé par SalesOrderGestures avec la sauvegarde, sinon
            // ces ancres obsolètes repartiraient à la caisse à chaque PostSalesOrder
            // et l'écraseraient (fiche du ticket + totaux non recalculés).
            if (AppHost.HasTableGestures && !order.SalesOrder.IsOffline)
            {
                // A null customer is sent to the register as an empty login rather than null.
                string login = customer?.Login ?? string.Empty;
                // Stays null when the call succeeds, because only the error callback assigns it; a
                // non-null value is the register's message.
                string refusal = null;
                // In synchronised mode the register must accept the link before anything changes
                // locally. A refusal shows its message and returns false, leaving the ticket's
                // customer fields as they were.
                await CallApiAsync(() => ViewModelService.SalesOrderService.ChangeSalesOrderCustomerAsync(new ChangeSalesOrderCustomerRequest { SalesOrderId = order.SalesOrder.SalesOrderId, CustomerLogin = login }), nameof(LinkCustomerAsync), _ => { }, (message, _) => refusal = message);
                if (refusal != null)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, french ? "Client du ticket" : "Order customer", refusal,
                        null, "OK");
                    return false;
                }
            }
            // Reached either after the register accepted or when the ticket is handled locally (no
            // table gestures, or an offline order).
            order.SalesOrder.CustomerId = customer?.CustomerId;
            order.SalesOrder.CustomerLogin = customer?.Login ?? string.Empty;
            // Phone and mobile are blanked on every link, so contact details from a previously
            // linked customer do not stay on the ticket.
            order.SalesOrder.CustomerPhone = string.Empty;
            order.SalesOrder.CustomerMobile = string.Empty;
            // The order's dependent properties are refreshed before the view is notified, so the
            // SalesOrder change notification below exposes updated values.
            ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
            OnPropertyChanged(nameof(SalesOrder));




            #region Affichage du badge SIREN invalide

            // Only a warning: the link is already written and true is still returned.
            if (customer != null && SirenHelper.HasInvalidSiren(customer.IsSociety, customer.AltId1))
            {
                await ViewModelService.ShowToastAsync(
                    french
                        ? "SIREN INVALIDE : CE TICKET SERA DÉCLARÉ COMME UNE VENTE À UN PARTICULIER"
                        : "INVALID SIREN: THIS TICKET WILL BE DECLARED AS A SALE TO AN INDIVIDUAL",                
                    5000
                );
            }

            #endregion Affichage du badge SIREN invalide

            #region Information sur l'adresse si le client est une entreprise
            // For companies the full customer record is fetched by login to read BasicAddress; if
            // that call fails, missingAddress stays false and no toast is shown.
            if (customer != null && SirenHelper.IsEnterprise(customer.IsSociety, customer.AltId1))
            {
                bool missingAddress = false;
                await CallApiAsync(() => _CustomerService.GetCustomerByLoginAsync(customer.Login), nameof(SelectCustomer), res =>
                {
                    missingAddress = string.IsNullOrWhiteSpace(res.BasicAddress);
                }, (_, _) => { });

                if (missingAddress)
                {
                    await ViewModelService.ShowToastAsync(
                        french
                            ? "CLIENT SANS ADRESSE : LE TICKET PAYÉ COMPTANT NE SERA PAS FACTURÉ AUTOMATIQUEMENT. COMPLÉTER L'ADRESSE DANS LA FICHE CLIENT DU MENU."
                            : "CUSTOMER WITHOUT ADDRESS: A CASH TICKET WILL NOT BE INVOICED AUTOMATICALLY. COMPLETE THE ADDRESS IN THE CUSTOMER CARD OF THE MENU.",
                        6000
                    );
                }
            }

            #endregion

            // The warning toasts above do not change the outcome.
            return true;
        }

        #endregion Client de la commande


        /// <summary>
        /// Example: an online ticket with two cart lines and TotalRemainDue 0 gives false, as does
        /// any offline ticket or a ticket with an empty cart.
        /// </summary>
        public bool CanDeposit
        {
            get
            {
                if (!AppHost.HasCustomerButton)
                    return false;
                var order = SalesOrder;
                if (order == null || order.IsOffline)
                    return false;
                return order.TotalRemainDue > 0m && CartItems.Count > 0;
            }
        }

        /// <summary>
        /// A workflow that is not finished is kept in _DepositWorkflows under the order id, so the
        /// next tap resumes it instead of starting a new one.
        /// </summary>
        [RelayCommand]
        private async Task Deposit()
        {
            var fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            // With no open order the key is Guid.Empty, which leads into the CanDeposit refusal
            // unless a workflow was stored under that key.
            var orderId = OpSalesOrder?.SalesOrder.SalesOrderId ?? Guid.Empty;
            // A resumed workflow skips CanDeposit, the edit check and the cash-in security check;
            // these run only when the workflow is first created.
            if (!_DepositWorkflows.TryGetValue(orderId, out var workflow))
            {
                if (!CanDeposit || OpSalesOrder is not OpSalesOrder order)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, fr ? "ACOMPTE" : "DEPOSIT",
                        fr ? "Ouvrir une vente non vide, en ligne et restant à payer." : "Open a non-empty online order with an amount remaining due.",
                        null, "OK");
                    return;
                }
                if (!await CanEditOrderInfoAsync(order, fr ? "ACOMPTE" : "DEPOSIT")
                    || !await SecurityCheckWorkflow.ForCashIn(this, order.SalesOrder).RunAsync())
                    return;
                // Stored before RunAsync so that an interrupted run can be resumed later.
                workflow = _DepositWorkflows[orderId] = new DepositSalesOrderWorkflow(this, order);
            }
            var paid = await workflow.RunAsync();
            // Removed only once the workflow reports it is finished; otherwise it stays for the
            // next tap.
            if (workflow.IsFinished)
                _DepositWorkflows.Remove(orderId);
            // The deposit may change the amount due, so CanDeposit is raised again alongside
            // SalesOrder.
            OnPropertyChanged(nameof(SalesOrder));
            OnPropertyChanged(nameof(CanDeposit));
            // After a paid deposit the order screen is left.
            if (paid)
                await LeavePosOrderAsync();
        }

        /// <summary>
        /// Set by PrepareDepositCustomerAsync to the customer's second email when present,
        /// otherwise the first one.
        /// </summary>
        public string DepositCustomerEmail { get; private set; }

        /// <summary>
        /// Makes sure the ticket has a customer with a card and an address before a deposit. If no
        /// customer is linked, the selection command runs first. The card is looked up, and the
        /// card is opened for editing when the address is missing. The result is true only if the
        /// same order is still open at the end.
        /// </summary>
        public async Task<bool> PrepareDepositCustomerAsync(OpSalesOrder order)
        {
            var fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            if (string.IsNullOrWhiteSpace(order.SalesOrder.CustomerLogin))
                await SelectCustomerCommand.ExecuteAsync(null);
            // The selection dialog may have been cancelled or the user may have switched tickets,
            // so both the order identity and the login are checked again.
            if (!ReferenceEquals(OpSalesOrder, order) || string.IsNullOrWhiteSpace(order.SalesOrder.CustomerLogin))
                return false;

            CustomerLine line = null;
            string error = null;
            // The login is used as a search keyword, which may return other customers, so the line
            // is picked by the CustomerId stored on the ticket.
            await CallApiAsync(() => _CustomerService.GetCustomerLinesAsync(new CustomerFilters { Keywords = order.SalesOrder.CustomerLogin }, null, 20), nameof(PrepareDepositCustomerAsync), data => line = data.CustomerLines?.FirstOrDefault(found => found.CustomerId == order.SalesOrder.CustomerId), (m, _) => error = m);
            if (line == null)
            {
                // The API's error message is preferred. The generic "not found" text is used when
                // the call succeeded but no line matched the ticket's customer id.
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, fr ? "ACOMPTE" : "DEPOSIT", error ?? (fr ? "Fiche client introuvable." : "Customer card not found."), null, "OK");
                return false;
            }
            // Example: Email2 blank and Email set gives Email; both set gives Email2.
            DepositCustomerEmail = string.IsNullOrWhiteSpace(line.Email2) ? line.Email : line.Email2;
            // Only the first address line is tested to decide whether the address is missing.
            if (string.IsNullOrWhiteSpace(line.PrimaryAddressLine1))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, fr ? "ADRESSE DU CLIENT" : "CUSTOMER ADDRESS", fr ? "Compléter l'adresse dans la fiche client pour la facture d'acompte." : "Complete the address in the customer card for the deposit invoice.", null, "OK");
                // waitForClose makes this await until the card is closed; a card that cannot be
                // opened ends the preparation with false.
                if (!await ShowCustomerCardAsync(line, true, false))
                    return false;
            }
            // The user may have switched tickets while the card was open.
            return ReferenceEquals(OpSalesOrder, order);
        }

        /// <summary>
        /// Opens the card of the current ticket's customer in view mode; a ticket without a
        /// customer login does nothing.
        /// </summary>
        [RelayCommand]
        private Task OpenCustomerCard() => ShowCustomerFileAsync(OpSalesOrder?.SalesOrder.CustomerLogin, false);

        /// <summary>Caisse de table : le droit du poste s'ajoute au rôle. Caisse locale : le rôle seul décide.</summary>
        private bool CanAccessCustomers()
        {
            // Without table gestures, access is granted to everyone here.
            if (!AppHost.HasTableGestures)
                return true;
            var user = ViewModelService.UserService.GetCurrentUser();
            // No current user means no access.
            return user != null && UserPermissionResolver.Can(user, UserPermission.CustomersView,
                ViewModelService.UserPermissions.CreateContext(null, null));
        }
        /// <summary>Créer, modifier, avoirs et encaissements exigent un rôle supérieur à employé.</summary>
        private bool CanManageCustomers() => NormalizedRoles.Of(CurrentUserLogin) >= ENormalizedRole.Manager;
        /// <summary>
        /// Shared denial message for the customer entry points that check CanAccessCustomers.
        /// </summary>
        private Task ShowNoCustomerAccessAsync()
            => ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "CLIENTS" : "CUSTOMERS",
                BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "VOUS N'AVEZ PAS ACCÈS À CETTE FONCTIONNALITÉ" : "YOU DO NOT HAVE ACCESS TO THIS FEATURE", null, "OK");

        /// <summary>Ouvre la fiche du client portant le login indiqué, depuis le menu ou le ticket.</summary>
        private async Task ShowCustomerFileAsync(string login, bool startEditing)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            // A blank login returns silently, with no toast and no permission check.
            if (string.IsNullOrWhiteSpace(login))
                return;
            // Droit fin du poste s'il est défini ; à défaut les clients restent couplés au POS.
            ViewModelService.UserPermissions.Observe(UserPermission.CustomersView, true, "Pos.OpenCustomerCard");
            // Checked after the permission observation above and before any API call.
            if (!CanAccessCustomers())
            {
                await ShowNoCustomerAccessAsync();
                return;
            }
            CustomerLine line = null;
            // An exact Login match is required among the keyword search results.
            await CallApiAsync(() => _CustomerService.GetCustomerLinesAsync(new CustomerFilters { Keywords = login }, null, 20), nameof(OpenCustomerCard), data => line = data.CustomerLines?.FirstOrDefault(found => found.Login == login), (_, _) => { });
            // The same toast covers both a missing card and a card that could not be shown; this
            // call does not wait for the card to close.
            if (line == null || !await ShowCustomerCardAsync(line, false, startEditing))
                await ViewModelService.ShowToastAsync(french ? "FICHE CLIENT INDISPONIBLE" : "CUSTOMER CARD UNAVAILABLE", 3000);
        }

        /// <summary>Bouton GESTION CLIENT : la fiche plein écran sans ticket en cours.</summary>
        private async Task OpenCustomerManagementAsync()
        {
            // Any open customer search dialog is closed before the access check.
            _PadDialogHost.CloseCustomerSearch(null, null);
            if (!CanAccessCustomers())
            {
                await ShowNoCustomerAccessAsync();
                return;
            }
            await OpenBackOfficeAsync("customers", "/customers");
        }
        /// <summary>
        /// Ouvre le rayon back-office sauf s'il est masqué pour cet utilisateur.
        /// </summary>
        public async Task OpenBackOfficeAsync(string appCode, string route)
        {
            // A null appCode skips filtering; the filter service is optional and may not be
            // registered in the MAUI service provider.
            var filter = appCode == null ? null : IPlatformApplication.Current?.Services.GetService<IBackOfficeAppFilter>();
            // A hidden code shows a toast and stops before navigation.
            if (filter != null && (await filter.GetAsync(default)).HiddenCodes.Contains(appCode))
            {
                await ViewModelService.ShowToastAsync("Cette rubrique n'est pas disponible sur cet établissement ou pour cet utilisateur", 3000);
                return;
            }
            await ViewModelService.GotoBackOfficeAsync(route);
        }
        /// <summary>
        /// Shows the customer card in the pad dialog host and returns false if the host refused to
        /// open it. With waitForClose it only completes after the card has been closed.
        /// </summary>
        private async Task<bool> ShowCustomerCardAsync(CustomerLine line, bool waitForClose, bool startEditing = false)
        {
            // RunContinuationsAsynchronously keeps the code awaiting closed.Task from running
            // inline inside the Changed event handler.
            var closed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            void OnCustomerCardClosed()
            {
                // Changed fires for any change on the host; only the card line becoming null
                // counts as closing, and TrySetResult tolerates later repeated calls.
                if (_PadDialogHost.CustomerCardLine == null)
                    closed.TrySetResult();
            }
            // Subscribed before the card is shown, so a close that happens quickly is not missed.
            _PadDialogHost.Changed += OnCustomerCardClosed;
            try
            {
                _PadDialogHost.UsePalette(PosAppearanceConfig.General.Palette);
                // Both rights are evaluated once when the card is opened and passed to the host.
                var hasAccess = CanAccessCustomers();
                var canManage = CanManageCustomers();
                // Account operations and ticket hand-over are wired only with table gestures. The
                // fidelity card also depends on the special-offers licence option.
                bool opened = _PadDialogHost.TryShowCustomerCard(line, startEditing, hasAccess, canManage,
                    operation: AppHost.HasTableGestures ? RunCustomerAccountOperationAsync : null,
                    ticket: AppHost.HasTableGestures ? HandOverCustomerTicketAsync : null,
                    fidelity: AppHost.HasTableGestures && ServerLicence.IsSpecialOffersSystemDeblocked);
                // The error box is shown only for waiting callers, which are the deposit path,
                // hence the DEPOSIT title; other callers report the failure themselves.
                if (!opened)
                {
                    if (waitForClose)
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "ACOMPTE" : "DEPOSIT", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "FICHE CLIENT INDISPONIBLE" : "CUSTOMER CARD UNAVAILABLE", null, "OK");
                    return false;
                }
                // Without waitForClose the method returns as soon as the card is displayed.
                if (waitForClose)
                    await closed.Task;
                return true;
            }
            finally
            {
                // Unsubscribing in finally keeps the handler from outliving this call, including
                // after an exception.
                _PadDialogHost.Changed -= OnCustomerCardClosed;
            }
        }

        /// <summary>
        /// Dispatches the action code sent by the customer card. Unknown codes do nothing. Each
        /// operation refreshes the card only when it reports success.
        /// </summary>
        private async Task RunCustomerAccountOperationAsync(CustomerLine line, string kind)
        {
            switch (kind)
            {
                // DEPOSIT and WITHDRAWAL share CustomerAccountOperation; the boolean picks the
                // direction.
                case "DEPOSIT":
                    if (await new CustomerAccountOperation(this).RunAsync(line, true))
                        _PadDialogHost.RefreshCustomerAccount();
                    break;
                case "WITHDRAWAL":
                    if (await new CustomerAccountOperation(this).RunAsync(line, false))
                        _PadDialogHost.RefreshCustomerAccount();
                    break;
                case "CASHINTICKETS":
                    if (await new CustomerTicketsCashIn(this).RunAsync(line))
                        _PadDialogHost.RefreshCustomerAccount();
                    break;
                // Invoice payment, billing and settlement cancellation refresh the whole card
                // rather than only the account part.
                case "PAYINVOICE":
                    if (await new CustomerInvoiceCashIn(this).RunAsync(line))
                        _PadDialogHost.RefreshCustomerCard();
                    break;
                case "BILL":
                    if (await new CustomerMonthlyBill(this).RunAsync(line))
                        _PadDialogHost.RefreshCustomerCard();
                    break;
                case "CANCELSETTLEMENT":
                    if (await new CustomerSettlementCancellation(this).RunAsync(line))
                        _PadDialogHost.RefreshCustomerCard();
                    break;
            }
        }

        private async Task HandOverCustomerTicketAsync(SalesOrder order)
        {
            // A null or empty status means there is nothing to report, so no toast is shown.
            string status = await new ReceiptDelivery(this).DeliverAsync(order.SalesOrderId, order.ReceiptNumber, order.CustomerLogin, order.ArchiveYear, order.ArchiveMonth);
            if (!string.IsNullOrEmpty(status))
                await ViewModelService.ShowToastAsync(status, 3000);
        }

        #region Remise client

        /// <summary>
        /// Remise = commande ouverte portant un client : le recalcul vit côté caisse.
        /// </summary>
        public bool CanApplyCustomerDiscount
        {
            get
            {
                // Only offered with table gestures, on an online order with a customer login and
                // at least one cart line.
                if (!AppHost.HasTableGestures)
                    return false;
                var order = SalesOrder;
                return order != null && !order.IsOffline && !string.IsNullOrWhiteSpace(order.CustomerLogin) && CartItems.Count > 0;
            }
        }

        [RelayCommand]
        private async Task ApplyCustomerDiscount()
        {
            // Assigned inside the guard below so the same instance is reused after each await.
            OpSalesOrder order = null;
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            var title = french ? "REMISE CLIENT" : "CUSTOMER DISCOUNT";
            // The order is taken from PosContext here, and the later identity check compares
            // against the same source.
            if (!CanApplyCustomerDiscount || (order = PosContext?.OpSalesOrder) == null || !await CanEditOrderAsync(order, title))
                return;
            var options = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
            // After the security prompt the open order is compared again, since the user may have
            // switched tickets while it was shown.
            if (!await new SecurityCheckWorkflow(this, title, order.SalesOrder,
                    new[] { new SecurityRequirement(null, FunctionSecurityLock.Discount(options), true) },
                    isAdmin: IsAdmin).RunAsync() || PosContext?.OpSalesOrder != order)
                return;
            // Captured before any server call, for the summary toast at the end.
            var before = order.SalesOrder.TotalRemainDue;
            var userLogin = ViewModelService.UserService.GetCurrentUserLogin();
            var machine = ViewModelService.PosMachineService.GetCurrentPosMachineName();
            SalesOrderMobileObject saved = null;
            // The open ticket is saved on the register first so that the discount is computed on
            // its current lines.
            await CallApiAsync(() => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(CreateOpenOrderSaveRequest(order), true), nameof(ApplyCustomerDiscount), data => saved = data, (_, _) => { });
            // Result 0 or 1 counts as a successful save; anything else, or a missing order, stops
            // before the discount is requested.
            if (saved?.SalesOrder == null || saved.Result is not (0 or 1))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title, saved?.ErrorMessage ?? (french ? "La caisse n'a pas enregistré le ticket." : "The register did not save the order."), null, "OK");
                return;
            }
            // The local order takes the saved server state before the discount call uses its id.
            ApplyServerOrder(order, saved);
            string refusal = null;
            SalesOrder discounted = null;
            var customerOptions = ViewModelService.ServiceProvider.GetRequiredService<CustomerOptionApiService>();
            await CallApiAsync(() => customerOptions.ApplyCustomerDiscountApiAsync(new ApplyCustomerDiscountRequest
            {
                SalesOrderId = order.SalesOrder.SalesOrderId,
                PosMachineName = machine
            }), nameof(ApplyCustomerDiscount), data => discounted = data, (m, _) => refusal = ApiMessages.RefusalText(m));
            if (discounted == null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, refusal ?? (french ? "La caisse n'a pas appliqué la remise." : "The register did not apply the discount."), null, "OK");
                return;
            }
            SalesOrderMobileObject reloaded = null;
            // The ticket is reopened so that the local copy shows the discount;
            // CopyIntoNewVersionIfClosed is passed as the merge mode.
            await CallApiAsync(() => ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(order.SalesOrder, EMergeMode.CopyIntoNewVersionIfClosed, userLogin, machine), nameof(ApplyCustomerDiscount), data => reloaded = data, (_, _) => { });
            // If the reload fails, the discount stays applied on the register and the user is told
            // to reopen the ticket.
            if (reloaded?.SalesOrder != null && reloaded.Result is 0 or 1)
                ApplyServerOrder(order, reloaded);
            else
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, french
                    ? "REMISE APPLIQUÉE : ROUVRIR LE TICKET DEPUIS LES COMMANDES EN COURS POUR LA VOIR."
                    : "DISCOUNT APPLIED: REOPEN THE ORDER FROM OPEN ORDERS TO SEE IT.", null, "OK");
            // Example: before 100.00 and a discounted remaining due of 90.00 shows "100.00 - 10.00
            // = 90.00", formatted by SystemConfig.
            var after = discounted.TotalRemainDue;
            await ViewModelService.ShowToastAsync(french
                    ? $"REMISE CLIENT ACCORDÉE : {SystemConfig.FormatAmount(before)} - {SystemConfig.FormatAmount(before - after)} = {SystemConfig.FormatAmount(after)}"
                    : $"CUSTOMER DISCOUNT GRANTED: {SystemConfig.FormatAmount(before)} - {SystemConfig.FormatAmount(before - after)} = {SystemConfig.FormatAmount(after)}", 5000);
        }

        #endregion Remise client

        #region Conversion en commande client

        public bool CanTransformToCustomerOrder
        {
            get
            {
                // Requires the customer button, an online order and a non-empty cart; a linked
                // customer is not required here.
                if (!AppHost.HasCustomerButton)
                    return false;
                var order = SalesOrder;
                return order != null && !order.IsOffline && CartItems.Count > 0;
            }
        }

        [RelayCommand]
        private async Task TransformToCustomerOrder()
        {
            var title = Tr("COMMANDE CLIENT", "CUSTOMER ORDER");
            if (!CanTransformToCustomerOrder || !(OpSalesOrder is OpSalesOrder order))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    Tr("Ouvrir une vente non vide et en ligne.", "Open a non-empty online order."), null, "OK");
                return;
            }
            // Edit rights are checked before the input dialog is shown.
            if (!await CanEditOrderInfoAsync(order, title))
                return;
            // The last argument tells the input dialog whether the ticket has no customer login
            // yet.
            var input = await CustomerOrderInputs.AskAsync(ViewModelService, title, order.SalesOrder, string.IsNullOrWhiteSpace(order.SalesOrder.CustomerLogin));
            // A null input means the user cancelled the dialog.
            if (input == null)
                return;
            var request = new TransformToCustomerOrderRequest
            {
                SalesOrderId = order.SalesOrder.SalesOrderId,
                PlanificationDate = input.PlanificationDate,
                OrderInformation = input.Information,
                CustomerComment = input.Comment,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName()
            };
            // A null result ends the command without the confirmation toast.
            var converted = await RunOrderGestureAsync(title, order, () => ViewModelService.SalesOrderService.TransformToCustomerOrderAsync(request), true);
            if (converted == null)
                return;
            // The name of the converted order returned by the register is used in the
            // confirmation.
            await ViewModelService.ShowToastAsync(Tr("COMMANDE CLIENT " + converted.Name + " PLANIFIÉE", "CUSTOMER ORDER " + converted.Name + " SCHEDULED"), 3000);
            await GoBackwardToActions();
        }

        #endregion Conversion en commande client

    }
}
