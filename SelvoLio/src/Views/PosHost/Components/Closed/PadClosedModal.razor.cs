/*
 * Shows a point-of-sale's completed sales in a panel: the current month's tickets, a
 * receipt-number search that falls back to the archives, and today's takings grouped by payment
 * type. Initialisation checks access, works out whether the user may see other users' sales and
 * sets the toggles, then loads the month list. Each row action on a ticket clears the open row
 * menu and shows its outcome in a shared status message, and actions that change a ticket reload
 * the list. Printing actions follow one path: choose a shared printer, post a mobile action, then
 * print the returned text on the device when the printer is embedded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Views.PosHost.Components.Pending;
using SelvoLio.Views.PosHost.Theming;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost.Components.Closed
{
    /// <summary>
    /// Ventes terminées du point de vente, affichées dans un panneau par-dessus le plan : ventes du
    /// mois filtrables par machine et par utilisateur, recherche par numéro de ticket (archives
    /// comprises) et encaissement du jour par mode de paiement. Appui sur ⋮ d'une ligne : détail,
    /// chronologie, réimpression, note de frais, facture, client, informations, remboursement,
    /// recommande et transfert vers une table.
    /// </summary>
    public partial class PadClosedModal : ComponentBase
    {
        /// <summary>
        /// Current month's closed orders, newest first. Replaced wholesale by each load and reset
        /// to empty on any failure.
        /// </summary>
        private List<SalesOrder> _Orders = new List<SalesOrder>();
        /// <summary>
        /// Today's payments that are not cancelled, loaded only when the Payments tab is first
        /// selected.
        /// </summary>
        private List<SalesOrderPayment> _Payments = new List<SalesOrderPayment>();
        /// <summary>
        /// Defaults to Sales, the first enum member, so the panel opens on the sales list.
        /// </summary>
        private ETab _Tab;
        /// <summary>
        /// Set true only after a successful load, so a failed payments load is retried on the next
        /// tab change. LoadAsync resets it so the payments are fetched again after any reload.
        /// </summary>
        private bool _ArePaymentsLoaded;
        private string _PaymentsError;
        private string _Status;
        /// <summary>
        /// Ticket whose row menu is open. Every row action sets it back to null first, which closes
        /// the menu.
        /// </summary>
        private SalesOrder _MenuOrder;
        /// <summary>
        /// Assigned after the title and archive period, so those are already in place once an order
        /// id is present.
        /// </summary>
        private Guid? _TimelineOrderId;
        private string _TimelineTitle;
        private int? _TimelineArchiveYear;
        private int? _TimelineArchiveMonth;
        private bool _HeaderMenu;
        private string _InfoRefData = string.Empty;
        private string _InfoInformation = string.Empty;
        private string _InfoCustomerComment = string.Empty;
        private string _InfoSourceOrigin = string.Empty;
        private SalesOrder _InfoOrder;
        private string _InfoError;
        private bool _InfoBusy;
        private bool _IsBusy;
        /// <summary>
        /// Starts true so nothing is refused before OnInitializedAsync has run the access check.
        /// </summary>
        private bool _IsAllowed = true;
        private string _Error;
        /// <summary>
        /// When false, the "My sales" toggle is forced on and search results are limited to the
        /// user's own tickets.
        /// </summary>
        private bool _CanSeeAllSales = true;
        private bool _ThisMachine;
        private bool _MySales;
        private string _Query = string.Empty;
        /// <summary>
        /// Null means no active search. Otherwise it holds the trimmed term whose results are in
        /// _Results.
        /// </summary>
        private string _SearchTerm;
        private string _SearchError;
        private List<SalesOrder> _Results = new List<SalesOrder>();
        private SalesOrder _DetailOrder;
        private SalesOrderObjectData _Detail;
        private bool _DetailBusy;
        private string _DetailError;

        /// <summary>
        /// État commun et opérations de ticket du point de vente.
        /// </summary>
        [Parameter, EditorRequired]
        public PosOrderViewModel Vm { get; set; }

        /// <summary>
        /// Fermeture du panneau.
        /// </summary>
        [Parameter, EditorRequired]
        public EventCallback OnBack { get; set; }

        /// <summary>
        /// Keeps the ticket's archive year and month so that archived tickets found by search can
        /// also be traced.
        /// </summary>
        private void OpenTimeline(SalesOrder order)
        {
            _MenuOrder = null;
            _TimelineTitle = Or(order.ReceiptNumber);
            _TimelineArchiveYear = order.ArchiveYear;
            _TimelineArchiveMonth = order.ArchiveMonth;
            _TimelineOrderId = order.SalesOrderId;
        }

        /// <summary>
        /// Computed on every access from the month list or the search results, with no caching.
        /// Results are returned in the order of their source list.
        /// </summary>
        private List<SalesOrder> Filtered
        {
            get
            {
                var login = UserLogin;
                // Compares logins case-insensitively. A user with no login compares against an
                // empty string.
                bool IsMine(SalesOrder order) =>
                    string.Equals(order.CreateUserLogin, login, StringComparison.OrdinalIgnoreCase);

                // An active search shows its results without the "This terminal" and "My sales"
                // toggles; a user who cannot see all sales still sees only their own tickets.
                if (_SearchTerm != null)
                {
                    return _CanSeeAllSales ? _Results : _Results.Where(IsMine).ToList();
                }
                // Applies the toggles one after the other, so with both on, a ticket must match
                // the current machine and the current user.
                var orders = (IEnumerable<SalesOrder>)_Orders;
                if (_ThisMachine)
                {
                    orders = orders.Where(order =>
                        string.Equals(order.ClosedPosMachineName, MachineName, StringComparison.OrdinalIgnoreCase));
                }
                if (_MySales)
                {
                    orders = orders.Where(IsMine);
                }
                return orders.ToList();
            }
        }

        /// <summary>
        /// Returns an empty string instead of null, so the comparisons in the filters never receive
        /// null for the current machine.
        /// </summary>
        private string MachineName => Vm.ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;

        private string UserLogin => Vm.ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;

        /// <summary>
        /// Any language other than French, not only English, gets the English text.
        /// </summary>
        private static string Tr(string french, string english) =>
            BusinessContext.Current.CurrentLanguage != EAppLanguage.French ? english : french;

        /// <summary>
        /// Null, empty or whitespace-only values show as an em dash.
        /// </summary>
        private static string Or(string value) => string.IsNullOrWhiteSpace(value) ? "—" : value;

        protected override Task OnInitializedAsync()
        {
            var user = Vm.ViewModelService.UserService.GetCurrentUser();
            var useRoleSecurity = Vm.ViewModelService.ConfigDataStore.GetBusinessConfigurationSystemConfiguration().Data.UseRoleSecurity;
            // Without a current user, access is refused. When role security is off, any user gets
            // in. When it is on, the CanAccessClosedSalesOrdersApp role is required.
            _IsAllowed = user != null
                && (!useRoleSecurity
                    || RoleRights.HasRole1(user, ERoleFlag1.CanAccessClosedSalesOrdersApp));
            if (!_IsAllowed)
            {
                // No load happens, so the lists stay empty while the panel reports the refusal.
                return Task.CompletedTask;
            }

            var settings = Vm.ViewModelService.SettingsService;
            // Admins always see everyone's sales. Without role security, managers do too. With
            // role security, seeing all sales takes the ClosedSalesOrdersAllUsers role, whether or
            // not the user is a manager.
            _CanSeeAllSales = user.IsAdmin
                || (!useRoleSecurity && user.IsManager)
                || (useRoleSecurity
                    && RoleRights.HasRole1(user, ERoleFlag1.ClosedSalesOrdersAllUsers));
            _ThisMachine = settings.ShowThisMachineClosedSalesOrdersFirst;
            // Users limited to their own sales start with "My sales" on whatever the setting says.
            // Others follow the saved preference.
            _MySales = !_CanSeeAllSales || settings.ShowMyClosedSalesOrdersFirst;
            return LoadAsync();
        }

        /// <summary>
        /// Reloads the month list from the first day of the current month up to now. It is called
        /// at start-up and after every action that changes a ticket.
        /// </summary>
        private async Task LoadAsync()
        {
            _IsBusy = true;
            _Error = null;
            // Any active search is dropped, so results taken from the previous list are not shown
            // beside the new one.
            ClearSearch();
            try
            {
                _ArePaymentsLoaded = false;
                // No machine name is sent. The "This terminal" toggle is applied locally by
                // Filtered, so switching it needs no reload.
                var result = await Vm.ViewModelService.SalesOrderService.GetClosedSalesOrdersApiAsync(
                    posMachineName: null,
                    beginDate: ListBegin,
                    endDate: DateTime.Now);
                if (result.IsSuccess && result.Data != null)
                {
                    _Orders = result.Data.OrderByDescending(order => order.ClosedDate).ToList();
                }
                else
                {
                    _Orders = new List<SalesOrder>();
                    // The service's own message is preferred. The translated default is used only
                    // when the service gives none.
                    _Error = result.ErrorMessage ?? Tr("Impossible de charger les ventes terminées.", "Unable to load the completed sales.");
                }
            }
            catch (Exception ex)
            {
                _Orders = new List<SalesOrder>();
                _Error = ex.Message;
                // The exception message is shown to the user, and the full exception is logged.
                Logger.LogError(ex, "[PadClosedModal] chargement des ventes terminees");
            }
            finally
            {
                _IsBusy = false;
            }
        }

        private void ClearSearch()
        {
            _Query = string.Empty;
            _SearchTerm = null;
            _SearchError = null;
            _Results = new List<SalesOrder>();
        }

        /// <summary>
        /// Shows only the time for tickets closed today, for example 14:05, and day/month plus time
        /// for older ones. Returns null when there is no closing date.
        /// </summary>
        private static string TagTime(SalesOrder order) => order.ClosedDate is DateTime closed
            ? closed.ToString(closed.Date == DateTime.Today ? "HH:mm" : "dd/MM HH:mm")
            : null;

        /// <summary>
        /// Exact receipt-number search. It first looks in the month already loaded and calls the
        /// archive service only when nothing there matches.
        /// </summary>
        private async Task SearchAsync()
        {
            var term = _Query.Trim();
            if (term.Length == 0)
            {
                // A blank or whitespace-only query is treated as clearing the search, not as a
                // search for everything.
                ClearSearch();
                return;
            }
            _SearchTerm = term;
            _SearchError = null;
            // La liste du mois d'abord : un numéro du mois en cours s'obtient sans aller-retour.
            var local = _Orders.Where(order => string.Equals(order.ReceiptNumber, term, StringComparison.OrdinalIgnoreCase)).ToList();
            if (local.Count > 0)
            {
                _Results = local;
                return;
            }
            // Emptied before the archive call, so a failed call shows no stale results from an
            // earlier search.
            _Results = new List<SalesOrder>();
            _IsBusy = true;
            try
            {
                // The filter sets only the receipt number, so the archive search covers every
                // period the service keeps.
                var result = await Vm.ViewModelService.SalesOrderService.GetArchivedSalesOrdersApiAsync(new SalesOrderFilter
                {
                    ReceiptNumber = term,
                });
                if (result.IsSuccess && result.Data != null)
                {
                    _Results = result.Data.OrderByDescending(order => order.ClosedDate).ToList();
                }
                else
                {
                    _SearchError = result.ErrorMessage ?? Tr("Recherche impossible.", "Search impossible.");
                }
            }
            catch (Exception ex)
            {
                _SearchError = ex.Message;
                Logger.LogError(ex, "[PadClosedModal] recherche du ticket");
            }
            finally
            {
                _IsBusy = false;
            }
        }

        private void CloseDetail()
        {
            _DetailOrder = null;
            _Detail = null;
        }

        /// <summary>
        /// Loads a ticket's full data by receipt number and archive period. It closes the row menu
        /// and clears the previous detail first, so no old content shows while the load runs.
        /// </summary>
        private async Task OpenDetailAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _DetailOrder = order;
            _Detail = null;
            _DetailError = null;
            _DetailBusy = true;
            try
            {
                var result = await Vm.ViewModelService.SalesOrderService.GetSalesOrderObjectDataAsync(
                    order.ReceiptNumber,
                    order.ArchiveYear,
                    order.ArchiveMonth);
                // A successful call is not enough: the returned data must also report Found.
                // Otherwise the detail error is shown.
                if (result.IsSuccess && result.Data != null && result.Data.Found)
                {
                    _Detail = result.Data;
                }
                else
                {
                    // The detail's own message comes first, then the call's message, then a
                    // generic text.
                    _DetailError = result.Data?.ErrorMessage ?? result.ErrorMessage ?? Tr("Détail indisponible.", "Details unavailable.");
                }
            }
            catch (Exception ex)
            {
                _DetailError = ex.Message;
                Logger.LogError(ex, "[PadClosedModal] detail du ticket");
            }
            finally
            {
                _DetailBusy = false;
            }
        }

        /// <summary>
        /// Needs both the closed-ticket edits feature on the host and the Accounting role for the
        /// ticket's sales type.
        /// </summary>
        private bool CanProof(SalesOrder order) =>
            AppHost.HasClosedTicketEdits
                && SecurityCheckWorkflow.HasRole(Vm.ViewModelService, true, order.SalesTypeName, ESalesTypeRoleFlag1.Accounting);

        /// <summary>
        /// Creates an expense voucher in four user steps: label, meal count, confirmation, then
        /// printer choice. Cancelling any step stops the flow. Only cancelling the printer choice
        /// leaves a status message.
        /// </summary>
        private async Task ProofAsync(SalesOrder order)
        {
            _MenuOrder = null;
            var dialogs = Vm.ViewModelService;
            // Each dialog reports through a callback, so a TaskCompletionSource turns it into an
            // awaitable result. TrySetResult ignores any second callback.
            var name = new TaskCompletionSource<string>();
            await dialogs.ShowEditorInputDialog(
                Tr("Note de frais", "Expense report"),
                Tr("Libellé du justificatif", "Voucher label"),
                "REPAS COMPLET",
                ESystemKeyboardType.Text,
                (result, text) => name.TrySetResult(result == true ? text ?? string.Empty : null));
            var proofName = await name.Task;
            if (proofName == null)
            {
                return;
            }
            var qty = new TaskCompletionSource<double?>();
            await dialogs.ShowNumberInputDialog(
                Tr("Note de frais", "Expense report"),
                Tr("Nombre de repas", "Number of meals"),
                "1",
                false,
                false,
                false,
                (result, value) => qty.TrySetResult(result == true ? value : null));
            // A cancelled dialog or a null value ends the flow here.
            if (await qty.Task is not double proofQty)
            {
                return;
            }
            // On fait confirmer avant de créer le justificatif.
            var confirmed = new TaskCompletionSource<bool>();
            await dialogs.ShowConfirmDialog(
                Tr("Note de frais", "Expense report"),
                Tr("Créer le justificatif pour "
                        + SystemConfig.FormatAmount(order.TotalDue) + " ?",
                    "Create the voucher for "
                        + SystemConfig.FormatAmount(order.TotalDue) + "?"),
                Tr("Un seul par ticket : il est numéroté et ne pourra plus être modifié.",
                    "Only one per ticket: it is numbered and can no longer be changed."),
                Tr("ANNULER", "CANCEL"),
                Tr("CRÉER", "CREATE"),
                result => confirmed.TrySetResult(result == true));
            if (!await confirmed.Task)
            {
                return;
            }
            var sharedPrinterId = await PosReceiptDestination.ChooseSharedPrinterAsync(Vm);
            if (sharedPrinterId == null)
            {
                _Status = Tr("Impression annulée", "Printing cancelled");
                return;
            }
            _Status = Tr("Note de frais…", "Expense report…");
            var isEmbedded = PosReceiptDestination.PrintsOnDevice(dialogs, sharedPrinterId);
            // The same ForDocument call as the reprint, but with a different fourth argument, plus
            // a label and meal count in place of a reprint reason.
            var action = SalesOrderMobileActionObject.ForDocument(
                order.SalesOrderId,
                UserLogin,
                MachineName,
                true,
                isEmbedded,
                proofName,
                (int)Math.Clamp(Math.Round(proofQty), 1, 99),
                null);
            action.SharedPrinterId = sharedPrinterId;
            var result = await dialogs.SalesOrderService.PostSalesOrderMobileActionObjectApiAsync(action);
            if (!result.IsSuccess || result.Data == null)
            {
                _Status = Tr("⚠ Note de frais indisponible", "⚠ Expense report unavailable");
            }
            else if (isEmbedded && result.Data.ResultProofTextItems is { Count: > 0 } proofItems)
            {
                var printed = await new ReceiptPrintWorkflow(proofItems, Vm).RunTask();
                _Status = printed == true
                    ? Tr("Note de frais imprimée", "Expense report printed")
                    : Tr("⚠ Impression échouée", "⚠ Printing failed");
            }
            else
            {
                _Status = Tr("Demande envoyée à la caisse", "Request sent to the till");
            }
        }

        /// <summary>
        /// The interim status is replaced by the message the view model returns, then the list is
        /// reloaded. The reload also clears any active search.
        /// </summary>
        private async Task IssueBillAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _Status = Tr("Facture…", "Invoice…");
            _Status = await Vm.IssueBillAsync(order);
            await LoadAsync();
        }

        /// <summary>
        /// Same pattern as IssueBillAsync: an interim status, the view model's result message, then
        /// a reload.
        /// </summary>
        private async Task RefundAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _Status = Tr("Annulation…", "Cancelling…");
            _Status = await Vm.RefundAsync(order);
            await LoadAsync();
        }

        /// <summary>
        /// Same pattern: the view model does the transfer and returns the status text, then the
        /// list is reloaded.
        /// </summary>
        private async Task LimToTableAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _Status = Tr("Transfert vers la table…", "Transferring to the table…");
            _Status = await Vm.LimToTableAsync(order);
            await LoadAsync();
        }

        /// <summary>
        /// Same pattern: the view model's reorder result becomes the status, then the list is
        /// reloaded.
        /// </summary>
        private async Task ReOrderAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _Status = Tr("Recommande…", "Reordering…");
            _Status = await Vm.ReOrderAsync(order);
            await LoadAsync();
        }

        /// <summary>
        /// Same pattern: the view model's customer correction result becomes the status, then the
        /// list is reloaded.
        /// </summary>
        private async Task ChangeCustomerAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _Status = Tr("Correction du client…", "Correcting the customer…");
            _Status = await Vm.ChangeCustomerAsync(order);
            await LoadAsync();
        }

        /// <summary>
        /// Copies the ticket's four text fields into editable fields, with null shown as empty.
        /// Edits stay local until SaveInformationAsync sends them.
        /// </summary>
        private void OpenInformation(SalesOrder order)
        {
            _MenuOrder = null;
            _InfoOrder = order;
            _InfoRefData = order.RefData ?? string.Empty;
            _InfoInformation = order.Information ?? string.Empty;
            _InfoCustomerComment = order.CustomerComment ?? string.Empty;
            _InfoSourceOrigin = order.SourceOrigin ?? string.Empty;
            _InfoError = null;
        }

        /// <summary>
        /// Ignored while a save is running, so the order being saved stays available until the
        /// request finishes.
        /// </summary>
        private void CloseInformation()
        {
            if (!_InfoBusy)
            {
                _InfoOrder = null;
            }
        }

        /// <summary>
        /// Sends all four fields together with the current machine name. Repeated calls during a
        /// save, or with no ticket open, do nothing.
        /// </summary>
        private async Task SaveInformationAsync()
        {
            if (_InfoBusy || _InfoOrder is not { } order)
            {
                return;
            }
            _InfoBusy = true;
            _InfoError = null;
            try
            {
                var result = await Vm.ViewModelService.SalesOrderService.UpdateSalesOrderInformationAsync(
                    new UpdateSalesOrderInformationRequest
                    {
                        SalesOrderId = order.SalesOrderId,
                        RefData = _InfoRefData,
                        Information = _InfoInformation,
                        CustomerComment = _InfoCustomerComment,
                        SourceOrigin = _InfoSourceOrigin,
                        PosMachineName = MachineName,
                    });
                // A failed call or missing data gives a generic error. The editor stays open so
                // the user can retry.
                if (!(result.IsSuccess && result.Data is { } gesture))
                {
                    _InfoError = Tr("⚠ Modification indisponible", "⚠ Edit unavailable");
                    return;
                }
                // A returned result without a sales order means the server refused the change. Its
                // own message is shown.
                if (gesture.SalesOrder == null)
                {
                    _InfoError = gesture.ErrorMessage;
                    return;
                }
                // Only on success does the editor close, before the status is set and the list is
                // reloaded.
                _InfoOrder = null;
                _Status = Tr(
                    "Informations du ticket " + order.ReceiptNumber + " enregistrées",
                    "Ticket " + order.ReceiptNumber + " information saved");
                await LoadAsync();
            }
            catch (Exception ex)
            {
                _InfoError = Tr("⚠ Modification indisponible", "⚠ Edit unavailable");
                Logger.LogError(ex, "[PadClosedModal] modification des informations du ticket");
            }
            finally
            {
                _InfoBusy = false;
            }
        }

        /// <summary>
        /// The status line is cleared on every tab change, even when the same tab is selected
        /// again.
        /// </summary>
        private async Task SelectTabAsync(ETab tab)
        {
            _Tab = tab;
            _Status = null;
            if (tab == ETab.Payments && !_ArePaymentsLoaded)
            {
                await LoadPaymentsAsync();
            }
        }

        /// <summary>
        /// Asks the server for payments from the start of today to the start of tomorrow, with the
        /// toggles applied. Cancelled payments and any created before today are then dropped
        /// locally.
        /// </summary>
        private async Task LoadPaymentsAsync()
        {
            _IsBusy = true;
            _PaymentsError = null;
            try
            {
                var result = await Vm.ViewModelService.SalesOrderPaymentService.GetClosedSalesOrderPaymentsApiAsync(
                    new ClosedSalesOrderFilter
                    {
                        ClosedPosMachineName = _ThisMachine ? MachineName : null,
                        CreateUserLogin = _MySales ? UserLogin : null,
                        PaymentBeginDate = DateTime.Today,
                        PaymentEndDate = DateTime.Today.AddDays(1),
                    });
                if (result.IsSuccess && result.Data != null)
                {
                    _Payments = result.Data.Where(payment => !payment.IsCancelled && payment.CreateDate >= DateTime.Today).ToList();
                    _ArePaymentsLoaded = true;
                }
                else
                {
                    _Payments = new List<SalesOrderPayment>();
                    _PaymentsError = result.ErrorMessage ?? Tr("Impossible de charger les règlements.", "Unable to load the payments.");
                }
            }
            catch (Exception ex)
            {
                _Payments = new List<SalesOrderPayment>();
                _PaymentsError = ex.Message;
                Logger.LogError(ex, "[PadClosedModal] chargement des reglements");
            }
            finally
            {
                _IsBusy = false;
            }
        }

        /// <summary>
        /// For "My sales", the login of the ticket's creator is used, falling back to the payment's
        /// creator. A payment then counts for the user who opened the ticket.
        /// </summary>
        private List<SalesOrderPayment> FilteredPayments
        {
            get
            {
                var payments = (IEnumerable<SalesOrderPayment>)_Payments;
                if (_ThisMachine)
                {
                    payments = payments.Where(payment =>
                        string.Equals(payment.CreatePosMachineName, MachineName, StringComparison.OrdinalIgnoreCase));
                }
                if (_MySales)
                {
                    payments = payments.Where(payment =>
                        string.Equals(payment.SalesOrderCreateUserLogin ?? payment.CreateUserLogin, UserLogin, StringComparison.OrdinalIgnoreCase));
                }
                return payments.ToList();
            }
        }

        /// <summary>
        /// Groups the filtered payments by type code, with a null code as empty. Groups are ordered
        /// by the configured type index, and types not found in the configuration go last.
        /// </summary>
        private List<PaymentGroup> PaymentGroups
        {
            get
            {
                var types = Vm.ViewModelService.PaymentTypeService;
                return FilteredPayments.GroupBy(payment => payment.Type ?? string.Empty)
                    .Select(group =>
                    {
                        var type = types.GetPaymentTypeByCode(group.Key);
                        return new
                        {
                            Order = type?.Index ?? int.MaxValue,
                            Group = new PaymentGroup(
                                group.Key,
                                string.IsNullOrWhiteSpace(type?.Label) ? Or(group.First().PaymentLabel ?? group.Key) : type.Label,
                                type?.BackColor,
                                type?.ForeColor,
                                group.Count(),
                                group.Sum(payment => payment.IsMoneyBack ? -payment.TotalValue : payment.TotalValue),
                                group.Sum(payment => -(payment.TipValue ?? 0))),
                        };
                    })
                    .OrderBy(entry => entry.Order)
                    .Select(entry => entry.Group)
                    .ToList();
            }
        }

        /// <summary>
        /// Regroups the payments on every access, because PaymentGroups is not cached.
        /// </summary>
        private decimal PaymentTip => PaymentGroups.Sum(group => group.Tip);

        private bool CanReprint(SalesOrder order) =>
            SecurityCheckWorkflow.HasRole(Vm.ViewModelService, true, order.SalesTypeName, ESalesTypeRoleFlag1.ReprintUsingReceipt);

        /// <summary>
        /// Passes the archive period with the ticket, so delivery also works for tickets found in
        /// the archives.
        /// </summary>
        private async Task DeliverReceiptAsync(SalesOrder order)
        {
            _MenuOrder = null;
            _Status = Tr("Remise du ticket…", "Delivering the ticket…");
            _Status = await new ReceiptDelivery(Vm).DeliverAsync(
                order.SalesOrderId, order.ReceiptNumber, order.CustomerLogin, order.ArchiveYear, order.ArchiveMonth);
        }

        /// <summary>
        /// Closes the detail view, not the row menu. A null message from the view model means the
        /// credit note was printed.
        /// </summary>
        private async Task PrintCreditNoteAsync(SalesOrder order)
        {
            CloseDetail();
            _Status = Tr("Impression de l'avoir…", "Printing the credit note…");
            var message = await Vm.PrintCreditNoteAsync(order.SalesOrderId);
            _Status = message == null
                ? Tr("Avoir imprimé", "Credit note printed")
                : "⚠ " + message;
        }

        private async Task ReprintAsync(SalesOrder order)
        {
            _MenuOrder = null;
            // On IsPeltarix hosts a duplicate of the signed ticket is printed by receipt number. The
            // offline check, reason prompt and printer choice are skipped.
            if (AppHost.IsPeltarix)
            {
                // Returns only success or failure, so the status shows no detail beyond that.
                var done = await Vm.ReprintSignedTicketAsync(order.ReceiptNumber);
                _Status = done
                    ? Tr("Duplicata imprimé", "Duplicate printed")
                    : Tr("⚠ Réimpression impossible", "⚠ Reprint impossible");
                return;
            }
            if (Vm.ViewModelService.IsReprintOffline)
            {
                _Status = "RÉIMPRESSION IMPOSSIBLE HORS CONNEXION";
                return;
            }
            // Null means the user cancelled the reason prompt.
            var reason = await Vm.ViewModelService.AskReprintReasonAsync();
            if (reason == null)
            {
                _Status = Tr("Réimpression annulée", "Reprint cancelled");
                return;
            }
            var sharedPrinterId = await PosReceiptDestination.ChooseSharedPrinterAsync(Vm);
            if (sharedPrinterId == null)
            {
                _Status = Tr("Réimpression annulée", "Reprint cancelled");
                return;
            }
            _Status = Tr("Impression du ticket…", "Printing the ticket…");
            var isEmbedded = PosReceiptDestination.PrintsOnDevice(Vm.ViewModelService, sharedPrinterId);
            // The reprint reason goes in the last argument. The voucher label and count are null.
            var action = SalesOrderMobileActionObject.ForDocument(
                order.SalesOrderId,
                UserLogin,
                MachineName,
                false,
                isEmbedded,
                null,
                null,
                reason);
            action.SharedPrinterId = sharedPrinterId;
            var result = await Vm.ViewModelService.SalesOrderService.PostSalesOrderMobileActionObjectApiAsync(action);
            if (!result.IsSuccess || result.Data == null)
            {
                _Status = Tr("⚠ Réimpression impossible", "⚠ Reprint impossible");
            }
            else if (isEmbedded && result.Data.ResultReceiptTextItems is { Count: > 0 } items)
            {
                var printed = await new ReceiptPrintWorkflow(items, Vm).RunTask();
                _Status = printed == true
                    ? Tr("Ticket imprimé", "Ticket printed")
                    : Tr("⚠ Impression échouée", "⚠ Printing failed");
            }
            else
            {
                _Status = Tr("Ticket envoyé à l'imprimante", "Ticket sent to the printer");
            }
        }

        /// <summary>
        /// Midnight on the first day of the current month. It is shared by the list load and the
        /// flash report, so both cover the same span.
        /// </summary>
        private static DateTime ListBegin => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        /// <summary>
        /// Prints a summary of the month's closed sales for the current toggles. It closes the
        /// header menu first.
        /// </summary>
        private async Task PrintFlashReportAsync()
        {
            _HeaderMenu = false;
            var sharedPrinterId = await PosReceiptDestination.ChooseSharedPrinterAsync(Vm);
            if (sharedPrinterId == null)
            {
                _Status = Tr("Impression annulée", "Printing cancelled");
                return;
            }
            _Status = Tr("Impression du rapport flash…", "Printing the flash report…");
            var isEmbedded = PosReceiptDestination.PrintsOnDevice(Vm.ViewModelService, sharedPrinterId);
            var action = new ClosedReportMobileActionObject
            {
                PosMachineName = MachineName,
                UserLogin = UserLogin,
                SharedPrinterId = sharedPrinterId,
                Filter = new ClosedSalesOrderFilter
                {
                    CreateUserLogin = _MySales ? UserLogin : null,
                    ClosedPosMachineName = _ThisMachine ? MachineName : null,
                    BeginDate = ListBegin,
                    EndDate = DateTime.Now.AddMinutes(1),
                },
                PrintReport = !isEmbedded,
                WithReportTextItems = isEmbedded,
            };
            var result = await Vm.ViewModelService.SalesOrderService.PostClosedReportMobileActionObjectApiAsync(action);
            if (!result.IsSuccess || result.Data == null)
            {
                _Status = Tr("⚠ Rapport flash indisponible", "⚠ Flash report unavailable");
            }
            else if (isEmbedded && result.Data.ResultReportTextItems is { Count: > 0 } items)
            {
                var printed = await new ReceiptPrintWorkflow(items, Vm).RunTask();
                _Status = printed == true
                    ? Tr("Rapport flash imprimé", "Flash report printed")
                    : Tr("⚠ Impression échouée", "⚠ Printing failed");
            }
            else
            {
                _Status = Tr("Rapport flash envoyé à l'imprimante", "Flash report sent to the printer");
            }
        }

        [Inject]
        private IPosFeatures Features { get; set; }

        [Inject]
        private ILogger<PadClosedModal> Logger { get; set; }

        private enum ETab
        {
            Sales,
            Payments,
        }

        /// <summary>
        /// One line of the payments summary. Back and Fore are the payment type's colours, and both
        /// are null when the type is not configured.
        /// </summary>
        private sealed record PaymentGroup(
            string Code,
            string Label,
            string Back,
            string Fore,
            int Count,
            decimal Total,
            decimal Tip);
    }
}
