/*
 * Handles quantity and edit gestures on order lines, plus the quotation, reorder, reward and
 * sales-type actions of the point-of-sale order screen. Plus and Minus first pass through
 * HandledBySetGuardAsync, which routes set and formula lines to ungrouping, refusal or a
 * configuration dialog. Only a false result there lets the normal quantity change run inside
 * ApplyLineChangeAsync. Cart lines change locally through SetNewLineQty; lines already sent go to
 * the sales order services. The reward flow shares two pieces of state: the _IsRewardFlowActive
 * flag, which keeps flows from running at the same time, and the per-customer _RewardAvailability
 * map that drives CanUseReward.
 */
using SelvoLio.Services;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core;
using Newtonsoft.Json;
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
        #region Formule
        /// <summary>
        /// Returns false only when the line carries no promotional set flag, so the caller
        /// continues with its other checks. Every other path returns true, meaning the gesture is
        /// consumed, even when the ungroup is refused, the user cancels or the server call fails.
        /// </summary>
        private async Task<bool> HandledByPromoSetUngroupAsync(SalesOrderDetail detail)
        {
            // Formules promo : pas de regroupement SetId, geste de dégroupement dédié.
            if (!detail.HasSpecialOfferSetFlag)
            {
                return false;
            }

            // Without table gestures, a popup is shown without being awaited and nothing else
            // happens.
            if (!AppHost.HasTableGestures)
            {
                // Règle métier : caisse client léger → message unique, pas d'écran intermédiaire.
                ViewModelService.ShowPopupAsync(Tr(
                    "Fonction non-gérée, vous pouvez supprimer la formule promo à partir de la caisse",
                    "Not supported: remove the promotional set from the cash register"));
                return true;
            }

            var title = Tr("DÉGROUPER LES FORMULES", "UNGROUP SETS");
            var order = PosContext?.OpSalesOrder;
            if (order is null)
            {
                return true;
            }

            var salesOrder = SalesOrder;
            // A null or offline sales order has no server-side ticket to ungroup, so the user is
            // told and the gesture stops.
            if (salesOrder is null || salesOrder.IsOffline)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Info,
                    title,
                    Tr("CE TICKET N'EST PAS ENCORE ENREGISTRÉ SUR LA CAISSE", "THIS TICKET IS NOT REGISTERED ON THE CASH REGISTER YET"));
                return true;
            }

            if (!await CanEditOrderAsync(order, title))
            {
                return true;
            }

            var theme = PosAppearanceConfig?.General?.Palette;
            var confirm = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                title,
                Tr("DÉGROUPER LES FORMULES ?", "UNGROUP THE SETS?"),
                null,
                Tr("Oui", "Yes"),
                Tr("Non", "No"),
                theme);
            // The order is checked again after the awaited dialog because the current order may
            // have been replaced while the dialog was open. Comparing by reference makes sure the
            // cancel request never targets a different order.
            if (confirm != true || PosContext?.OpSalesOrder != order)
            {
                return true;
            }

            var request = new CancelOffersRequest
            {
                SalesOrderId = order.SalesOrder.SalesOrderId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName()
            };

            // A null result from RunOrderGestureAsync means the gesture failed, so the line models
            // are rebuilt only after a successful cancel.
            var result = await RunOrderGestureAsync(title, order, () => ViewModelService.SalesOrderService.CancelOffersAsync(request));
            if (result is not null)
            {
                RefreshSalesOrderDetailModels();
            }
            return true;
        }

        /// <summary>
        /// Returns true when the gesture has been fully handled here and the caller must stop, and
        /// false when the normal quantity path should run. The promo set check comes first, so a
        /// promo set line never reaches the package or formula branches.
        /// </summary>
        private async Task<bool> HandledBySetGuardAsync(PosSalesOrderDetailModel model, bool isMinus)
        {
            var detail = model.SalesOrderDetail;
            var frenchLanguage = BusinessContext.Current.CurrentLanguage == EAppLanguage.FrenchLanguage;

            // Formule promo : geste dédié — message caisse légère, confirmation.
            if (await HandledByPromoSetUngroupAsync(detail))
            {
                return true; // dégroupement promo géré (ou bypass), jamais d'écrasement de quantité
            }
            // Removing a package element with Minus is refused. Plus on the same line is not
            // blocked by this check.
            if (isMinus && detail.HasPackageElementDetailFlag)
            {
                ViewModelService.ShowPopupAsync(frenchLanguage
                    ? "IMPOSSIBLE DE SUPPRIMER UN ELEMENT D'UN PACKAGE"
                    : "CANNOT REMOVE A PACKAGE ELEMENT");
                return true; // geste refusé, rien à faire
            }

            // Lines with none of the three set flags are ordinary lines and go down the normal
            // path.
            if (!detail.HasSetFlag && !detail.HasSPSetFlag && !detail.HasLinkedSetFlag)
            {
                return false;
            }
            if (isMinus && LowersFormulaLikeALine(model))
            {
                return false; // baisse propre d'une ligne de formule → chemin normal
            }

            // If OpenFormulaPlusAsync returns false, control falls through to the edit offer below
            // instead of returning.
            if (!isMinus && await OpenFormulaPlusAsync(model))
            {
                return true; // ajout → dialogue d'ingrédients
            }

            // Reached for a Minus that cannot be done as a plain line decrease, and for a Plus
            // that the ingredient dialog did not handle. In both cases the whole gesture is
            // replaced by an optional configuration edit.
            await OfferFormulaEditAsync(model);
            return true;
        }

        private async Task OfferFormulaEditAsync(PosSalesOrderDetailModel model)
        {
            var detail = model.SalesOrderDetail;
            var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FrenchLanguage;

            // The dialog reports its answer through a callback, and the TaskCompletionSource turns
            // that callback into an awaitable result. TrySetResult ignores any call after the
            // first one.
            var confirmation = new TaskCompletionSource<bool?>();
            await ViewModelService.ShowConfirmDialog(
                french ? "CONFIRMATION" : "CONFIRM",
                $"{(french ? "MODIFIER" : "EDIT")}\n{detail.Qty} {detail.Name} ?",
                null,
                french ? "Non" : "No",
                french ? "Oui" : "Yes",
                result => confirmation.TrySetResult(result));

            // Only an explicit true opens the editor; a false or null answer leaves the line
            // unchanged.
            if (await confirmation.Task == true)
            {
                await EditConfiguration(model);
            }
        }

        /// <summary>
        /// Decides whether a set line can lose one unit the same way a plain line does. Cart lines
        /// use detail.Qty. Other lines use EffectiveQty when it is positive and detail.Qty
        /// otherwise. A quantity of 1 or less always qualifies, because the Minus path then deletes
        /// the line.
        /// </summary>
        private static bool LowersFormulaLikeALine(PosSalesOrderDetailModel model)
        {
            var detail = model.SalesOrderDetail;
            var editable = detail.Status == ESalesStatus.CART;
            var qty = editable || model.EffectiveQty <= 0 ? detail.Qty : model.EffectiveQty;
            if (qty <= 1)
            {
                return true;
            }

            // For a cart line of quantity 3, each child's new quantity is Qty × 2 / 3. A child at
            // 1.5 gives 1.0 and passes, while a child at 1 gives 0.666… and fails because it has
            // more than two decimals. Any failing child blocks the plain decrease. Non-cart lines
            // above 1 never qualify.
            if (editable && detail.SalesOrderDetails != null)
            {
                // Panier : les sous-lignes portent encore le qty de la ligne,
                // le facteur se déduit de leurs qty.
                return detail.SalesOrderDetails.All(child =>
                {
                    var value = child.Qty * (qty - 1) / qty;
                    return Math.Abs(value - Math.Round(value, 2)) < 1e-9;
                });
            }

            return false;
        }

        #endregion

        #region Commandes
        /// <summary>
        /// Checks run in this order: missing order or model, then the set guard, then the
        /// return-line check. The increment runs only when every check passes, inside
        /// ApplyLineChangeAsync.
        /// </summary>
        [RelayCommand]
        private async Task Plus(PosSalesOrderDetailModel model)
        {
            if (model == null || PosContext?.OpSalesOrder == null) return;
            if (await HandledBySetGuardAsync(model, false))
            {
                return;
            }
            if (!await CheckReturnLineEditableAsync(model.SalesOrderDetail))
            {
                return;
            }

            try
            {
                var detail = model.SalesOrderDetail;
                var originalQty = detail.Qty;
                var newQty = originalQty + 1;

                await ApplyLineChangeAsync(detail, async () =>
                {
                    if (detail.Status == ESalesStatus.CART)
                    {
                        SetNewLineQty(detail, originalQty, newQty);
                    }
                    else
                    {
                        // Variation sur la quantité effective (source de vérité, cf. EffectiveQty).
                        var qty = model.EffectiveQty > 0 ? model.EffectiveQty : originalQty;
                        await ViewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(
                            PosContext.OpSalesOrder, detail, qty + 1, true);
                    }
                });
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the user gets no message and the line keeps
                // whatever state the failed call left.
                ViewModelService.Logger.LogError(ex, "Erreur lors de l'augmentation de la quantité");
            }
        }



        [RelayCommand]
        private async Task Minus(PosSalesOrderDetailModel model)
        {
            if (model == null || PosContext?.OpSalesOrder == null) return;
            if (await HandledBySetGuardAsync(model, true))
            {
                return;
            }
            // The permission check uses detail.Qty - 1, even for sent lines whose target below is
            // based on EffectiveQty.
            if (!await CheckChangeQtyAllowedAsync(model.SalesOrderDetail, model.SalesOrderDetail.Qty - 1))
            {
                return;
            }

            try
            {
                var detail = model.SalesOrderDetail;
                var originalQty = detail.Qty;
                var qty = model.EffectiveQty > 0 ? model.EffectiveQty : originalQty;
                // A cart line at Qty 3 targets 2. A sent line with Qty 3 and EffectiveQty 2
                // targets 1. A sent line whose EffectiveQty is 0 falls back to Qty.
                var newQty = (detail.Status == ESalesStatus.CART ? originalQty : qty) - 1;

                // Reaching zero removes the whole line instead of setting its quantity to 0.
                if (newQty <= 0)
                {
                    await DeleteInternalAsync(model);
                    return;
                }

                // Confirmation + raison avant d'engager le verrou.
                var reason = detail.Status == ESalesStatus.CART
                    ? string.Empty
                    : await ConfirmSentCancellationAsync(detail);
                // Cart lines use an empty reason, which is never null. For sent lines, null means
                // the user backed out, so nothing is changed.
                if (reason is null)
                {
                    return;
                }

                await ApplyLineChangeAsync(detail, async () =>
                {
                    if (detail.Status == ESalesStatus.CART)
                    {
                        SetNewLineQty(detail, originalQty, newQty);
                    }
                    else
                    {
                        await ChangeQtyWithReasonAsync(detail, newQty, reason);
                    }
                });
            }
            catch (Exception ex)
            {
                ViewModelService.Logger.LogError(ex, "Erreur lors de la diminution de la quantité");
            }

        }



        #region Devis

        /// <summary>
        /// Resolved from the platform service provider on each access. It throws when no service
        /// provider is available.
        /// </summary>
        private QuotationApiService QuotationApi =>
            (Microsoft.Maui.IPlatformApplication.Current?.Services
            ?? throw new InvalidOperationException("Services indisponibles")).GetRequiredService<QuotationApiService>();

        // Remise du devis : le client léger est un simple relais. L'hôte génère le PDF ou le ticket,
        // ou envoie le mail.
        private async Task DeliverQuotationAsync(SalesOrder quotation, string channel, bool french)
        {
            var title = french
                ? "DEVIS"
                : "QUOTATION";

            // The non-short-circuit & evaluates both sides. Text items are requested only for the
            // TICKET channel when the embedded printer is in use.
            var withTextItems = channel == "TICKET" & ViewModelService.SettingsService.UseEmbeddedPrinter;

            var request = new QuotationDeliverRequest
            {
                SalesOrderId = quotation.SalesOrderId,
                Channel = channel,
                WithTextItems = withTextItems,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty,
            };

            if (channel == "MAIL")
            {
                string? email = null;
                // The customer's email is looked up only to prefill the prompt. The error callback
                // does nothing, so a failed lookup just leaves the field empty.
                await CallApiAsync<Customer>(() => _CustomerService.GetCustomerByLoginAsync(quotation.CustomerLogin), nameof(DeliverQuotationAsync), data => email = data?.Email, (_, _) => { }, true);

                var address = await ViewModelService.AskTextAsync
                (
                    title,
                    email ?? string.Empty,
                    true,
                    french ? $"Adresse mail de {quotation.CustomerLogin} pour envoyer le devis" : $"Email address of {quotation.CustomerLogin} to send the quotation",
                    ESystemKeyboardType.Mail
                );

                // The address is trimmed and stored in the same step. A cancelled or blank entry
                // stops delivery before any request is sent.
                if (string.IsNullOrWhiteSpace(address = address?.Trim()))
                {
                    return;
                }
                request.Email = address;
            }

            string? error = null;
            QuotationDeliverResult? delivered = null;
            await CallApiAsync<QuotationDeliverResult>
            (
                () => QuotationApi.DeliverApiAsync(request),
                nameof(DeliverQuotationAsync),
                data => delivered = data,
                (message, _) => error = message,
                true
            );

            // With no result, the refusal text is built from the API error when there is one, with
            // a generic sentence as fallback.
            if (delivered is null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title, ApiMessages.RefusalText(error, french ? "Le devis n'a pas été remis." : "The quotation was not handed over."));
                return;
            }

            // The file name comes from DocumentName, or from QuotationNumber when that is null,
            // with spaces turned into underscores. For example, "Q 12" becomes "Q_12.pdf". A PDF
            // result with empty content, or a ticket result with no text items, ends silently.
            if (channel == "PDF" && delivered.Content is { Length: > 0 } pdf)
            {
                await (Microsoft.Maui.IPlatformApplication.Current?.Services.GetRequiredService<IFileDelivery>()
                    ?? throw new InvalidOperationException("Services indisponibles"))
                    .DeliverAsync((delivered.DocumentName ?? quotation.QuotationNumber).Replace(' ', '_') + ".pdf", pdf, "application/pdf");
            }
            else if (channel == "TICKET" && delivered.TextItems is { Count: > 0 } ticket)
            {
                // The returned text items are printed through ReceiptPrintWorkflow.
                await new ReceiptPrintWorkflow(ticket, this, true).RunTask();
            }
            else if (channel == "MAIL")
            {
                // For mail, the host has already sent the message, so only a toast with the
                // address is shown.
                await ViewModelService.ShowToastAsync(french ? $"Devis envoyé à {request.Email}" : $"Quotation sent to {request.Email}");
            }
        }

        /// <summary>Remet la commande en cours comme devis, sur le canal choisi (ticket, PDF ou mail).</summary>
        [RelayCommand]
        private async Task PrintQuotation()
        {
            // Nothing happens without a current sales order, and a dismissed choice (null) sends
            // nothing.
            if (SalesOrder is not { } quotation) return;
            var choice = await ViewModelService.AskChoiceAsync(French ? "DEVIS" : "QUOTATION", null, null,
                new[] { "TICKET", "PDF", "MAIL" }.Select(channel => new ChoiceItem { Name = channel, Value = channel }));
            if (choice != null) await DeliverQuotationAsync(quotation, choice.Value, French);
        }

        [RelayCommand]
        private Task OpenQuotations()
            => ViewModelService.GotoBackOfficeAsync("/quotations");

        #endregion

        #region Bon de commande
        /// <summary>
        /// Returns true, meaning the change is blocked after a warning, only when all of these
        /// hold: the line is not in the cart, the connection mode is Excluded, NetworkInfo exists
        /// and the server probe fails. Because of short-circuiting, the probe runs only after the
        /// other checks pass.
        /// </summary>
        private async Task<bool> RegisterUnreachableAsync(SalesOrderDetail detail, string title)
        {
            if (detail.Status == ESalesStatus.CART
                || BusinessContext.Current.ApiConnectionMode != EApiConnectionMode.Excluded
                || NetworkInfo is null || await NetworkInfo.ProbeServerAsync())
            {
                return false;
            }

            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                title,
                Tr("CAISSE INJOIGNABLE : CE CHANGEMENT N'EST PAS POSSIBLE HORS LIGNE", "REGISTER UNREACHABLE: THIS CHANGE IS NOT POSSIBLE OFFLINE"));
            return true;
        }

        private static string ReOrderTitle => Tr("RECOMMANDER", "REORDER");

        /// <summary>
        /// Returns a status text for the caller. The steps are local refusal rules, then
        /// confirmation, then the server reorder. Every refusal or cancel is also returned as text
        /// rather than thrown.
        /// </summary>
        public async Task<string> ReOrderAsync(SalesOrder order)
        {
            var refusal = ReOrderRules.GetRefusal(order);
            if (refusal is not null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Error,
                    ReOrderTitle,
                    refusal);
                return Tr("⚠ Recommande refusée", "⚠ Reorder refused");
            }

            var confirmation = await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                ReOrderTitle,
                Tr($"VOULEZ-VOUS VRAIMENT RE-COMMANDER LA COMMANDE '{order.DisplayName}' ?",
                    $"DO YOU REALLY WANT TO REORDER ORDER '{order.DisplayName}'?"),
                null,
                Tr("RECOMMANDER", "REORDER"),
                Tr("ANNULER", "CANCEL"));
            if (confirmation != true)
            {
                return Tr("Recommande abandonnée", "Reorder abandoned");
            }

            // The sales location is matched to the order name, ignoring case. When no location
            // matches, the request is sent with a null location id.
            var location = ViewModelService.SalesLocationItemService.GetSalesLocationItems()
                .FirstOrDefault(item => string.Equals(item.Name, order.Name, StringComparison.InvariantCultureIgnoreCase));
            var result = await ViewModelService.SalesOrderService.ReOrderSalesOrderAsync(new ReOrderSalesOrderRequest
            {
                SalesOrderId = order.SalesOrderId,
                SalesLocationItemId = location?.SalesLocationItemId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty,
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty
            });
            // Both a failure flag and missing data count as a refusal. The server's message is
            // preferred over the generic one.
            if (!result.IsSuccess || result.Data is not { } created)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Error,
                    ReOrderTitle,
                    result.ErrorMessage ?? Tr("Recommande refusée par la caisse.", "Reorder refused by the till."));
                return "⚠ Recommande refusée";
            }

            return Tr($"Commande {created.DisplayName} créée depuis le ticket {order.ReceiptNumber}",
                $"Order {created.DisplayName} created from ticket {order.ReceiptNumber}");
        }
        #endregion
        #region Récompenses

        private static string RewardTitle => Tr("RÉCOMPENSE", "REWARD");

        /// <summary>
        /// La ligne panier est le point d'entrée de l'application d'une récompense :
        /// masquée sans client.
        /// </summary>
        public bool CanUseReward
        {
            // False without the customer button, without a current order or without a customer
            // login. Otherwise true unless _RewardAvailability holds false for that login, so a
            // customer with no entry counts as available.
            get
            {
                if (!AppHost.HasCustomerButton || SalesOrder is not { } salesOrder || string.IsNullOrWhiteSpace(salesOrder.CustomerLogin))
                {
                    return false;
                }
                // Indisponible si le contexte de récompense l'a signalé pour ce client.
                return !_RewardAvailability.TryGetValue(salesOrder.CustomerLogin, out var rewards) || rewards;
            }
        }

        [RelayCommand]
        private Task UseReward() => RunRewardAsync();

        /// <summary>
        /// Reuses the same flow with release set, so cancelling a reward goes through the same
        /// guards and cleanup.
        /// </summary>
        [RelayCommand]
        private Task CancelReward() => RunRewardAsync(release: true);

        private Task UseScannedRewardAsync(string code) => RunRewardAsync(code);

        private async Task RunRewardAsync(string? scannedCode = null, bool release = false)
        {
            // The active flag drops any call made while a flow is already running, including the
            // automatic proposal.
            if (_IsRewardFlowActive || !AppHost.HasCustomerButton || PosContext?.OpSalesOrder is not { } order)
            {
                return;
            }

            // The flag is set before the first await, so a second tap during the edit check is
            // already refused.
            _IsRewardFlowActive = true;
            try
            {
                if (!await CanEditOrderAsync(order, RewardTitle))
                {
                    return;
                }

                await new RewardSalesOrderWorkflow(this, order, scannedCode, release).RunAsync();
            }
            finally
            {
                _IsRewardFlowActive = false;
                // Relecture du drapeau dérivé : la visibilité revient au réel.
                _RewardAvailability.Remove(order.SalesOrder.CustomerLogin ?? string.Empty);
                OnPropertyChanged(nameof(SalesOrder));
                OnPropertyChanged(nameof(CanUseReward));
            }
        }

        /// <summary>
        /// Proposition automatique à l'identification : le contexte de récompense du client
        /// est chargé ; le flux n'est lancé que s'il y a au moins une récompense démarrée à
        /// proposer et que l'option d'utilisation à l'identification est active.
        /// Fire and forget.
        /// </summary>
        private async Task ProposeRewardsAsync(OpSalesOrder order)
        {
            // Any failure, including the service resolution, is caught and logged as a warning, so
            // this proposal never throws into its caller.
            try
            {
                if (!AppHost.HasCustomerButton || string.IsNullOrWhiteSpace(order.SalesOrder.CustomerLogin))
                {
                    return;
                }

                var rewards = await ViewModelService.ServiceProvider
                    .GetRequiredService<CustomerOptionApiService>()
                    .GetRewardContextApiAsync(new RewardContextRequest
                    {
                        CustomerLogin = order.SalesOrder.CustomerLogin,
                        PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty
                    });

                var context = rewards.Data;
                if (context is null)
                {
                    return;
                }

                // Availability is stored even when the flow is not launched, so the reward button
                // hides for customers with nothing usable.
                _RewardAvailability[order.SalesOrder.CustomerLogin] = context.Available && context.HasStartedRewards;
                OnPropertyChanged(nameof(CanUseReward));

                // The flow starts only when all three context flags are true, no flow is running
                // and the order is still the current one. The order can change while the context
                // loads.
                if (context is not { Available: true, HasStartedRewards: true, UseRewardOnIdentification: true }
                    || _IsRewardFlowActive
                    || PosContext?.OpSalesOrder != order)
                {
                    return;
                }

                await RunRewardAsync();
            }
            catch (Exception ex)
            {
                ViewModelService.Logger.LogWarning(ex, "Récompenses proposées à l'identification");
            }
        }

        /// <summary>
        /// Identifiant du client → son Login.
        /// </summary>
        internal async Task<string?> GetRewardCustomerLoginAsync(Guid customerId)
        {
            // Returns the customer's login, or null after showing the API error (or an
            // unknown-customer message) when no customer or login is found.
            Customer? customer = null;
            string? error = null;
            await CallApiAsync<Customer>(
                () => _CustomerService.GetCustomerByIdAsync(customerId),
                nameof(GetRewardCustomerLoginAsync),
                data => customer = data,
                (message, _) => error = message,
                true);

            if (customer is null || string.IsNullOrWhiteSpace(customer.Login))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, RewardTitle, error ?? Tr("CLIENT INCONNU", "UNKNOWN CUSTOMER"));
                return null;
            }
            return customer.Login;
        }

        /// <summary>
        /// Articles des sélecteurs de récompense : ProductCategoryNameStartWith et
        /// ProductSubCategoryNameStartWith sont des préfixes, le nom exact est donc vérifié ensuite.
        /// </summary>
        internal List<ChoiceItem> GetRewardProductChoices(string? categoryName, string? subCategoryName, string keywords)
        {
            // The service filter matches by prefix, so a category filter of "Dessert" would also
            // return "Desserts". The Where clauses then keep only exact case-insensitive matches,
            // and an empty filter name keeps every product.
            var filters = new ProductFilters
            {
                IsActive = true,
                ProductCategoryNameStartWith = categoryName,
                ProductSubCategoryNameStartWith = subCategoryName,
                Keywords = keywords
            };
            return ViewModelService.ProductService.GetProducts(filters)
                .Where(product => string.IsNullOrEmpty(categoryName) || string.Equals(product.ProductCategoryName, categoryName, StringComparison.OrdinalIgnoreCase))
                .Where(product => string.IsNullOrEmpty(subCategoryName) || string.Equals(product.ProductSubCategoryName, subCategoryName, StringComparison.OrdinalIgnoreCase))
                .OrderBy(product => product.Name)
                .Select(product => new ChoiceItem
                {
                    Name = product.Name,
                    Value = product.ProductId.ToString(),
                    TopRight = product.GetUnitPrice(CurrentPriceType!.Id).ToString("0.00")
                })
                .ToList();
        }

        #endregion
        #endregion

        #region Vente
        /// <summary>
        /// Changement de type de vente sur la caisse : la requête est envoyée à la caisse,
        /// puis le panier est rafraîchi.
        /// </summary>
        private async Task ChangeSalesTypeOnRegisterAsync(SalesType target)
        {
            var title = Tr("CHANGER VENTE", "CHANGE SALES TYPE");

            // A null target, no open order, or a target equal to the current sales type code ends
            // the call without any request.
            if (target is null || OpSalesOrder is not { } order || order.SalesOrder.SalesTypeCode == target.Code)
            {
                return;
            }

            if (!await CanEditOrderInfoAsync(order, title))
            {
                return;
            }

            var request = new ChangeSalesTypeRequest
            {
                SalesOrderId = order.SalesOrder.SalesOrderId,
                SalesTypeId = target.SalesTypeId,
                UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
                PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
            };

            // A null result means the register refused or the call failed, so no refresh happens.
            if (await RunOrderGestureAsync(
                    title, order,
                    () => ViewModelService.SalesOrderService.ChangeSalesTypeAsync(request)) is null)
            {
                return;
            }

            // After success, the order, the current sales type and the line models are all
            // refreshed so the screen shows the new type.
            OnPropertyChanged(nameof(OpSalesOrder));
            RefreshCurrentSalesType();
            RefreshSalesOrderDetailModels();
        }

        [RelayCommand]
        private void TransformSalesOrder()
        {
            // Needs an open order that is online and has at least one cart item. Otherwise an info
            // dialog is shown without being awaited.
            if (OpSalesOrder is not { SalesOrder.IsOffline: false } order || CartItems.Count == 0)
            {
                _ = ViewModelService.ShowInfoDialog("INFORMATION", Tr("Ouvrir une vente non vide et en ligne.", "Open a non-empty online order."));
                return;
            }

            var client = ViewModelService.UserService.GetCurrentUser();
            var workflow = new ChangeSalesTypeWorkflow(this, client, order, PosAppearanceConfig.General.Palette, false, true);
            workflow.Run(result =>
            {
                // Only a confirmed result starts the transformation on the register, in the
                // background through FireAndForget, so this command returns before that work ends.
                if (result == true)
                {
                    FireAndForget.Forget(TransformSalesOrderOnRegisterAsync(order), nameof(TransformSalesOrder));
                }
            });
        }

        #endregion
}
