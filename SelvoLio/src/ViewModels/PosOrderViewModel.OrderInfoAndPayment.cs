/*
 * Runs the order-info commands and checkout helpers of the POS order screen: changing the guest
 * count, merging the current order into another unpaid order, moving it to another table, and the
 * payment paths. Each command reads OpSalesOrder once into a local, awaits overlays through
 * TaskCompletionSource callbacks, and checks OpSalesOrder against that captured reference before
 * changing anything, so switching orders during a dialog aborts the command. When a table move
 * targets an occupied table, it hands off to the merge path, which locks the target through the
 * API and releases that lock in a finally block unless the merge completes. Pay and PayDirectAsync
 * both feed CashInAsync. DirectPaymentAsync and SettleZeroDueAsync drive a
 * PosPaymentOverlayViewModel, and FinishAfterCashInAsync resets PosContext and either opens a new
 * order of the same sales type or leaves the order screen.
 */
using System;
using System.Collections.Generic;
using Brimera.Objects;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Text.Json;
using Timer = System.Timers.Timer;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Blazor.Core;
using Brimera.Objects.Services;
using Brimera.Infrastructure;
using Microsoft.Maui.Controls;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Models;
using BC = Brimera.ApplicationObjects.BusinessContext;
using SelvoLio.Views.BlazorShared;



namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
        #region Commands

        [RelayCommand]
        private async Task ChangeGuestCount()
        {
            var french = BC.Current.CurrentLanguage == EAppLanguage.French;
            var title = french ? "Changer les couverts" : "Change guest count";
            var order = OpSalesOrder;
            if (order == null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    french ? "Pas de commande en cours." : "No current order.", null, "OK");
                return;
            }

            // GuestCountRefusal returns null when the change is allowed. Otherwise its message is
            // shown and any typed Value is cleared, so it does not leak into the next command.
            string refusal = GuestCountRefusal(order.SalesOrder, french);
            if (refusal != null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, refusal, null, "OK");
                ClearValue();
                return;
            }

            double? count;
            // With nothing typed, the guest overlay is shown prefilled with the current count (0
            // when unset). The callback resolves the task with the value on OK and null on cancel,
            // and asynchronous continuations keep the rest of this method from running inside the
            // overlay callback.
            if (string.IsNullOrEmpty(Value))
            {
                var entry = new TaskCompletionSource<double?>(TaskCreationOptions.RunContinuationsAsynchronously);
                await ViewModelService.ShowSalesOrderGuestInputOverlayAsync(title,
                    order.SalesOrder.GuestCount.GetValueOrDefault(), null,
                    (result, value, _) => entry.TrySetResult(result == true ? value : null), null);
                count = await entry.Task;
                // A null count means the overlay was cancelled, so the order is left untouched.
                if (count == null) return;
            }
            else
            {
                // Typed input is parsed as an integer; anything unparseable, such as "abc" or
                // "2.5", becomes NaN so it fails the range check below and shows the whole-number
                // message.
                count = int.TryParse(Value, out var typed) ? typed : double.NaN;
                ClearValue();
            }

            // Rejects NaN and infinity first, then negatives, values beyond int.MaxValue, and
            // fractions such as 2.5 from the overlay; the cast below is only reached for a whole
            // number that fits in an int.
            if (!double.IsFinite(count.Value) || count < 0 || count > int.MaxValue || count != Math.Truncate(count.Value))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    french ? "Saisir un nombre entier de couverts positif ou nul." : "Enter a non-negative whole guest count.",
                    null, "OK");
                return;
            }

            // The current order may have changed while the overlay was open; in that case the
            // count is dropped without a message.
            if (OpSalesOrder != order) return;
            order.SalesOrder.GuestCount = (int)count.Value;
            // Guest count is a statistic, not money — direct, no TVA/tariff/sale-mix recalculation.
            ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
            // Notifies bindings of SalesOrder, because the guest count is changed in place and no
            // property setter fires.
            OnPropertyChanged(nameof(SalesOrder));
            RefreshSalesOrderDetailModels();
        }

        [RelayCommand]
        private Task MergeSalesOrder(SalesOrder target) => MergeSalesOrderAsync(target, string.Empty);

        private async Task MergeSalesOrderAsync(SalesOrder target, string confirmationPrefix)
        {
            var french = BC.Current.CurrentLanguage == EAppLanguage.French;
            var title = french ? "Fusionner deux tickets" : "Merge two orders";
            var source = OpSalesOrder;
            if (source == null || !await CanEditOrderAsync(source, title)) return;
            // Cheap checks on the target as passed in, before any lock is taken: it must be a
            // different order, below PaymentReceived, of the same sales type, not open on another
            // machine, and no deferred kitchen resends may be pending here.
            if (target.SalesOrderId == source.SalesOrder.SalesOrderId ||
                target.Status >= ESalesStatus.PaymentReceived ||
                target.SalesTypeName != source.SalesOrder.SalesTypeName ||
                !string.IsNullOrEmpty(target.EditPosMachineName) ||
                HasPendingKitchenReprints)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                    french ? "Choisir un autre ticket non réglé, du même type de vente, libre d'édition. Terminer les renvois cuisine différés avant la fusion."
                           : "Choose another unpaid order of the same sales type, not being edited. Complete pending kitchen resends before merging.",
                    null, "OK");
                return;
            }

            // Payment rights on the source order are required before the target is locked.
            if (!await new SecurityCheckWorkflow(this, title, source.SalesOrder,
                    new[] { new SecurityRequirement(ESalesTypeRoleFlag1.Payment, Applies: true) },
                    IsAdmin).RunAsync()) return;

            SalesOrderMobileObject opened = null;
            string error = null;
            // Takes a shared-lock edit on the target. Only results 0 and 1 count as success; the
            // error shown falls back from the API error to the returned ErrorMessage to a fixed
            // text.
            await CallApiAsync(() => ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(
                      target, EMergeMode.SharedLock, ViewModelService.UserService.GetCurrentUserLogin(),
                      ViewModelService.PosMachineService.GetCurrentPosMachineName()),
                nameof(MergeSalesOrder), data => opened = data, (message, _) => error = message);
            if (opened == null || opened.Result is not (0 or 1))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    error ?? opened?.ErrorMessage ?? (french ? "Impossible de verrouiller le ticket cible." : "Unable to lock the target order."),
                    null, "OK");
                return;
            }

            // From here on the target is locked; the finally block releases it for every exit
            // where this flag is still false, including early returns and exceptions.
            bool succeeded = false;
            try
            {
                // Reloads the locked target and repeats the checks on the fresh copy. It also
                // requires no payments and the same customer id and login, with a null login
                // compared as empty, so no payment or customer is carried across implicitly.
                var targetOrder = ViewModelService.SalesOrderService.GetPendingOpSalesOrder(target.SalesOrderId, EMergeMode.SharedLock);
                if (targetOrder == null || targetOrder.SalesOrder.Status >= ESalesStatus.PaymentReceived ||
                    targetOrder.SalesOrderPayments.Count > 0 ||
                    targetOrder.SalesOrder.SalesTypeName != source.SalesOrder.SalesTypeName ||
                    targetOrder.SalesOrder.CustomerId != source.SalesOrder.CustomerId ||
                    !string.Equals(targetOrder.SalesOrder.CustomerLogin ?? string.Empty,
                                   source.SalesOrder.CustomerLogin ?? string.Empty, StringComparison.Ordinal))
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                        french ? "Fusion refusée : ticket réglé, type de vente ou client différent. Aucun paiement ni client ne sera déplacé implicitement."
                               : "Merge refused: paid order, different sales type or customer. Payments and customers will not be moved implicitly.",
                        null, "OK");
                    return;
                }

                // Sale and Payment rights are checked on the target; kitchen-history rights are
                // required only once the target has reached Processing.
                if (!await new SecurityCheckWorkflow(this, title, targetOrder.SalesOrder,
                        new[] { new SecurityRequirement(ESalesTypeRoleFlag1.Sale, Applies: true),
                                new SecurityRequirement(ESalesTypeRoleFlag1.Payment, Applies: true),
                                new SecurityRequirement(ESalesTypeRoleFlag1.SeeKitchenHistory,
                                    Applies: targetOrder.SalesOrder.Status >= ESalesStatus.Processing) },
                        IsAdmin).RunAsync()) return;

                // Totals are shown with two decimals, for example "Merge T4 (12.50) into T7
                // (30.00)?", preceded by the caller's prefix.
                var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, title,
                    french ? $"{confirmationPrefix}Fusionner {source.SalesOrder.DisplayName} ({source.SalesOrder.TotalDue:N2}) dans {targetOrder.SalesOrder.DisplayName} ({targetOrder.SalesOrder.TotalDue:N2}) ?"
                           : $"{confirmationPrefix}Merge {source.SalesOrder.DisplayName} ({source.SalesOrder.TotalDue:N2}) into {targetOrder.SalesOrder.DisplayName} ({targetOrder.SalesOrder.TotalDue:N2})?",
                    french ? "Le ticket cible conserve son identité. Les lignes déjà envoyées restent envoyées. Aucun renvoi cuisine, paiement, recalcul TVA/tarif ou impression."
                           : "The target order keeps its identity. Sent lines remain sent. No kitchen resend, payment, tax/price recalculation or printing.",
                    french ? "Fusionner" : "Merge", french ? "Annuler" : "Cancel", PosAppearanceConfig.General.Palette);
                // A dismissed dialog (null) counts as cancel, and a switch of current order
                // aborts; both leave the lock to be released in finally.
                if (!confirmed.GetValueOrDefault() || OpSalesOrder != source) return;

                // The move workflow runs in merge mode with the target's name and mobile object;
                // only a true result commits the changes below.
                if (await new MoveSalesOrderWorkflow(source, targetOrder.SalesOrder.Name, null, this,
                        targetOrder, ESalesOrderTransferOption.MergeSalesOrders).RunAsync())
                {
                    // The target's mobile object becomes the current order, filled with the
                    // source's sales order, details and payments, with its event logs and machine
                    // events cleared.
                    targetOrder.SalesOrder = source.SalesOrder;
                    targetOrder.SalesOrderDetails = source.SalesOrderDetails;
                    targetOrder.SalesOrderPayments = source.SalesOrderPayments;
                    targetOrder.EventLogs.Clear(); targetOrder.PosMachineEvents.Clear();
                    OpSalesOrder = targetOrder;
                    succeeded = true;
                }
            }
            finally
            {
                // On success no release call is made, so the lock stays with the order that is now
                // current; on any other path the target is unlocked here.
                if (!succeeded)
                {
                    SalesOrderMobileObject released = null;
                    error = null;
                    await CallApiAsync(() => ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(target),
                        nameof(MergeSalesOrder), data => released = data, (message, _) => error = message);
                    // A failed release is reported with the API or returned error as detail, and
                    // it does not replace the earlier outcome.
                    if (released == null || released.Result is not (0 or 1))
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                            french ? "Impossible de libérer le ticket cible. Vérifier son verrou côté caisse."
                                   : "Unable to release the target order. Check its lock on POS.",
                            error ?? released?.ErrorMessage, "OK");
                }
            }
        }

        [RelayCommand]
        private async Task SelectSalesOrderName()
        {
            var french = BC.Current.CurrentLanguage == EAppLanguage.French;
            var title = french ? "Déplacer le ticket / changer de table" : "Move order / change table";
            var order = OpSalesOrder;
            // Both the info-edit check and Payment rights must pass before the destination is
            // asked for.
            if (order == null || !await CanEditOrderInfoAsync(order, title)) return;
            if (!await new SecurityCheckWorkflow(this, title, order.SalesOrder, new[]
                { new SecurityRequirement(ESalesTypeRoleFlag1.Payment, Applies: true) }, IsAdmin).RunAsync()) return;

            // The name overlay prompts with the sales type's location letters and returns the
            // trimmed name on OK, or null on cancel.
            var entry = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            await ViewModelService.ShowSalesOrderNameInputOverlayAsync(title,
                CurrentSalesType?.PromptSalesLocationItemName_Letters ?? string.Empty,
                order.SalesOrder.Name, false, (result, value, _) => entry.TrySetResult(result == true ? value?.Trim() : null));
            var name = await entry.Task;
            if (name == null) return;
            // A name that is empty after trimming is refused rather than treated as a cancel.
            if (name.Length == 0)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    french ? "Saisir une table de destination." : "Enter a destination table.", null, "OK");
                return;
            }

            // Map tables are matched case-insensitively; two or more matches cannot be resolved to
            // one location, so the move stops.
            var matches = ViewModelService.SalesLocationItemService.GetSalesLocationItems()
                .Where(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
            if (matches.Length > 1)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                    french ? "Nom de table ambigu dans le plan. Corriger le plan avant le déplacement."
                           : "Ambiguous table name on the map. Correct the map before moving.", null, "OK");
                return;
            }

            // No match leaves location null, meaning a free-named table that is not on the map.
            var location = matches.FirstOrDefault();
            if (location != null)
            {
                // A mapped destination must belong to a sales type with the same name as the
                // order's, so the move never changes tax or tariff.
                var destinationType = ViewModelService.SalesTypeService.GetSalesTypeId(location.SalesTypeId);
                if (destinationType?.Name != order.SalesOrder.SalesTypeName)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                        french ? "Choisir une table du même type de vente : ce déplacement ne change ni TVA ni tarif." : "Select a table with the same sales type: this move changes neither tax nor pricing.",
                        null, "OK");
                    return;
                }
            }
            // Unmapped names are accepted unless the map strict mode forces a map location.
            if (location == null && PosSaleSettings.MapStrictMode(ViewModelService) == EMapStrictMode.ForceMapSalesLocationItem)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                    french ? "Table non définie dans le plan de salle." : "Table is not defined on the floor map.", null, "OK");
                return;
            }

            List<SalesOrder> active = null; string error = null;
            // Active orders are fetched without quotations; a null list means the call failed, and
            // the occupancy check cannot be trusted.
            await CallApiAsync(() => ViewModelService.SalesOrderService.GetActiveSalesOrdersApiAsync(),
                nameof(SelectSalesOrderName), data => active = data.Where(k => !QuotationRules.IsQuotation(k)).ToList(), (message, _) => error = message);
            if (active == null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    error ?? (french ? "Impossible de vérifier la destination." : "Unable to check the destination."), null, "OK");
                return;
            }
            // Occupancy ignores this order. A mapped table is matched by location id, while a free
            // name is matched by same sales type and case-insensitive name.
            var occupied = active.FirstOrDefault(ticket =>
                ticket.SalesOrderId != order.SalesOrder.SalesOrderId &&
                (location == null
                    ? ticket.SalesTypeName == order.SalesOrder.SalesTypeName &&
                      string.Equals(ticket.Name, name, StringComparison.OrdinalIgnoreCase)
                    : ticket.SalesLocationItemId == location.SalesLocationItemId));
            if (occupied != null)
            {
                // An occupied destination becomes a merge into the occupying order, with the
                // prefix explaining why the merge is offered.
                await MergeSalesOrderAsync(occupied, french ? "Table occupée. " : "Table occupied. ");
                return;
            }

            // For unmapped tables, the confirmation carries a second line warning that the table
            // is not on the map.
            var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, title,
                french ? $"Déplacer {order.SalesOrder.DisplayName} vers {name} ? Aucun renvoi cuisine ; la TVA et le tarif suivent le type de vente de la table."
                       : $"Move {order.SalesOrder.DisplayName} to {name}? No kitchen resend; tax and price follow the table's sales type.",
                location == null ? (french ? "Cette table n'est pas définie dans le plan." : "This table is not defined on the map.") : null,
                french ? "Déplacer" : "Move", french ? "Annuler" : "Cancel", PosAppearanceConfig.General.Palette);
            if (!confirmed.GetValueOrDefault() || OpSalesOrder != order) return;

            // After a successful move, the sales type is refreshed because the table change can
            // bring a new sales type.
            if (await new MoveSalesOrderWorkflow(order, name, location, this).RunAsync())
            {
                OnPropertyChanged(nameof(SalesOrder));
                RefreshCurrentSalesType();
                RefreshSalesOrderDetailModels();
            }
        }
        #endregion

        /// <summary>
        /// Sets price and page type by precedence: a pricing-planning rule for the sales type code
        /// sets both, with the page from its Kb. Otherwise the default tariff is used, with the
        /// page from the user's Kb option, else from the sales type options. A null sales type
        /// changes nothing.
        /// </summary>
        private void RefreshPricing(SalesType salesType)
        {
            if (salesType == null) return;
            var rule = ViewModelService.SystemConfigurationStateService
                .GetPricingPlanningSystemConfiguration().Config.GetRule(salesType.Code);
            if (rule != null)
            {
                CurrentPriceType = PriceTypeMode.SaleTariff(salesType, rule);
                CurrentPageType = (EProductPageType)rule.Kb;
                return;
            }

            CurrentPriceType = PriceTypeMode.SaleTariff(salesType);
            var currentUser = ViewModelService.UserService.GetCurrentUser();
            if (currentUser?.Options.Kb != null)
            {
                CurrentPageType = (EProductPageType)currentUser.Options.Kb.Value;
                return;
            }
            CurrentPageType = (EProductPageType)ViewModelService.SystemConfigurationStateService
                .GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.GetProductPagesType(salesType);
        }

        /// <summary>
        /// Runs the new-order workflow through its callback and returns true only when it reports
        /// true and produced an order, which then becomes current.
        /// </summary>
        private async Task<bool> OpenSameTypeOrderAsync(SalesType salesType)
        {
            var workflow = new PosNewSalesOrderWorkflow(salesType, this, string.Empty, null, null, false);
            var tcs = new TaskCompletionSource<bool?>();
            workflow.Run(result => tcs.TrySetResult(result));
            if (await tcs.Task != true || workflow.OpSalesOrder == null) return false;
            OpSalesOrder = workflow.OpSalesOrder;
            return true;
        }

        /// <summary>
        /// Falls back from the current sales type to the "SP" sales type, then to a default
        /// SalesType, and is true only when that type's after-cash-in behaviour is SalesMode.
        /// </summary>
        public bool StaysInPosAfterCashIn =>
            (CurrentSalesType ?? ViewModelService.SalesTypeService.GetSalesTypeByCode("SP") ?? new SalesType()).AfterCashInBehaviour == EAfterCashInBehaviour.SalesMode;

        private async Task FinishAfterCashInAsync(bool isPaymentSuccessful)
        {
            if (isPaymentSuccessful)
            {
                // Both the behaviour and the sales type are read before PosContext is replaced,
                // and those values are then used below.
                var staysInPos = StaysInPosAfterCashIn;
                var salesType = CurrentSalesType ?? ViewModelService.SalesTypeService.GetSalesTypeByCode("SP") ?? new SalesType();
                PosContext = new PosContext();
                // The non-short-circuit & always awaits WaitPadCompletedAsync, even when the
                // screen will not stay in POS.
                if (staysInPos & await _BlazorHostSession.WaitPadCompletedAsync())
                {
                    // If no follow-up order of the same type can be opened, the screen is left as
                    // if staying had not been configured.
                    if (!await OpenSameTypeOrderAsync(salesType)) await LeavePosOrderAsync();
                    RefreshSalesOrderDetailModels();
                }
                else await LeavePosOrderAsync();
                // Resuming the order chain is scheduled on both success paths, whether a new order
                // was opened or the screen was left.
                ScheduleOrderChainResume();
            }
            else RefreshSalesOrderDetailModels();
        }

        /// <summary>
        /// Settles an amount due without user interaction; the overlay's callback records the
        /// outcome, and IsBusy is held only for the settle call.
        /// </summary>
        private async Task<bool> SettleZeroDueAsync(string title, decimal amountDue, bool onAccountAllowed)
        {
            var isPaymentSuccessful = false;
            var payment = new PosPaymentOverlayViewModel(ViewModelService, title, amountDue,
                PosContext, PosAppearanceConfig, result => isPaymentSuccessful = result, onAccountAllowed);
            IsBusy = true;
            try { await payment.SettleZeroDueAsync(); }
            finally { IsBusy = false; }
            return isPaymentSuccessful;
        }

        private async Task<bool> DirectPaymentAsync(string title, decimal amountDue, string paymentType,
            decimal? value, bool onAccountAllowed)
        {
            // finished records whether the overlay reported a result at all; closed holds that
            // result.
            var finished = false;
            var closed = false;
            var payment = new PosPaymentOverlayViewModel(ViewModelService, title, amountDue,
                PosContext, PosAppearanceConfig, result => { finished = true; closed = result; },
                onAccountAllowed);
            // The received total is captured before any amount is entered, so a partial payment
            // can be detected afterwards.
            var received = payment.TotalReceived;
            if (value.HasValue)
                payment.QuickAmountCommand.Execute(value.Value.ToString(CultureInfo.InvariantCulture));

            IsBusy = true;
            try { await payment.ProcessPaymentTypeAsync(paymentType); }
            finally { IsBusy = false; }
            // A reported result is returned as is. Otherwise, if the total received changed (a
            // partial payment), the full payment overlay opens for the rest and its result is
            // returned; with nothing received the result is false.
            return finished ? closed : payment.TotalReceived != received &&
                await ViewModelService.ShowPosPaymentOverlayAsync(title, amountDue,
                    PosContext, PosAppearanceConfig, onAccountAllowed);
        }

        /// <summary>
        /// Refuses the checkout when off-sales lines are mixed on an order of a professional
        /// customer. Returns true when the checkout is refused.
        /// </summary>
        private async Task<bool> RefuseMixedOffSalesForProfessionalAsync()
        {
            // Applies only to a non-negative order with a non-empty customer id; any other order
            // passes.
            if (OpSalesOrder?.SalesOrder is not { IsNegativeSalesOrder: false } order ||
                order.CustomerId is not { } customerId || customerId == Guid.Empty)
                return false;

            var details = OpSalesOrder.GetLinearSalesOrderDetails().ToList();
            // Orders without off-sales lines pass without a customer lookup.
            if (!OffSalesRules.CarriesOffSales(details)) return false;

            var customerResult = await _CustomerService.GetCustomerByIdAsync(customerId);
            // A failed customer lookup leaves customer null, which is then treated as not being an
            // enterprise.
            var customer = customerResult.IsSuccess ? customerResult.Data : null;
            var refusal = OffSalesRules.MixedProfessionalRefusal(details,
                customer != null && SirenHelper.IsEnterprise(customer.IsSociety, customer.AltId1));
            // A null refusal means the mix is allowed for this customer.
            if (refusal == null) return false;

            var french = BC.Current.CurrentLanguage == EAppLanguage.French;
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
                french ? "ENCAISSEMENT IMPOSSIBLE" : "PAYMENT NOT POSSIBLE", refusal, null, "OK",
                null, PosAppearanceConfig?.General?.Palette);
            return true;
        }

        [RelayCommand]
        private Task Pay() => CashInAsync(null);

        internal Task PayDirectAsync(SelvoLio.Views.PosHost.DirectPaymentKey key)
        {
            // Ignored while busy, so a second key press does not start a parallel cash-in.
            if (IsBusy) return Task.CompletedTask;
            decimal? forced = key.Value;
            // The key's own value wins; otherwise the typed Value is read with a comma turned into
            // a dot, so "12,50" becomes 12.50, and only positive amounts are used.
            if (forced == null && decimal.TryParse(Value.Replace(',', '.'), NumberStyles.Number,
                CultureInfo.InvariantCulture, out var typed) && typed > 0)
                forced = typed;
            // The typed Value is cleared whether or not it was used.
            ClearValue();
            // The payment type and optional amount go to CashInAsync as one tuple; Pay passes null
            // instead.
            return CashInAsync((key.Type, forced));
        }
    }
}
