/*
 * Handles the edits a point-of-sale line can take: unit price, quantity, set swap, configuration,
 * adjectives and free comments. Each command reads the current order from PosContext, shows the
 * service's refusal text or runs SecurityCheckWorkflow steps, then takes input from the pending
 * keypad Value or from a dialog. After the dialogs it checks that the same order is still current
 * before changing anything. In ChangePrice and ChangeSet, lines still in CART status are changed
 * locally, while other lines go through server calls wrapped by RunServerLineEditAsync.
 * CreateEditInfo rebuilds an editable description of a line, which the modifier and adjective
 * overlays edit and ReplaceConfiguredLineAsync adds back to the order.
 */
using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using RenriLia.Kiosk.Services;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using System.Collections.ObjectModel;
using System.Globalization;

namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
        /// <summary>
        /// Command that sets a line's unit price. The guards run in order and any of them can end
        /// it: a true RegisterUnreachableAsync result, a price that is not editable, an order that
        /// is not editable, then the service's refusal text, which is shown before any price is
        /// typed.
        /// </summary>
        [RelayCommand]
        private async Task ChangePrice(PosSalesOrderDetailModel model)
        {
            if (model?.SalesOrderDetail == null || PosContext?.OpSalesOrder is not { } order) return;
            if (await RegisterUnreachableAsync(model.SalesOrderDetail, ChangePriceTitle)) return;
            if (!await CheckLinePriceEditableAsync(model)) return;
            if (!await CanEditOrderAsync(order, ChangePriceTitle)) return;

            var detail = model.SalesOrderDetail;

            // Règle métier centralisée : refus AVANT toute saisie.
            var priceRefusal = global::Brimera.Objects.Services.BusinessServices.SalesOrderDetailService.GetUnitPriceRefusal(detail);
            if (priceRefusal is not null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Info, ChangePriceTitle, priceRefusal,
                    null, "OK", null, null);
                return;
            }

            // This check runs before the price is known. When a code was entered during it
            // (EnteredCode set), the later per-price check is skipped.
            var entry = SecurityCheckWorkflow.ForUnitPriceEntry(
                this, order.SalesOrder, detail, IsAdmin);
            if (!await entry.RunAsync()) return;

            // A price already typed on the keypad (Value) is used first. Otherwise a dialog asks
            // for one, pre-filled with the current price in "0.##" form, so 12.50 shows as 12.5 or
            // 12,5 depending on culture. Cancelling leaves entered null and the command ends.
            decimal? entered = null;
            if (!string.IsNullOrWhiteSpace(Value))
            {
                entered = GetValue(true).TotalAsDecimal;
            }
            else
            {
                var enteredPrice = await ViewModelService.AskNumberAsync(
                    Tr($"ENTRER LE PRIX UNITAIRE DE {detail.Name}", $"ENTER THE UNIT PRICE OF {detail.Name}"),
                    null, detail.UnitPrice.ToString("0.##", CultureInfo.CurrentCulture), true, true);
                if (enteredPrice.HasValue)
                    entered = Convert.ToDecimal(enteredPrice.Value);
            }
            if (!entered.HasValue) return;
            var unitPrice = entered.Value;

            // Prix entré saisi : contrôle direct. Prix défini code gérant
            // (entry déjà accordée) : contrôle surclassé par ce code — accord
            // forcé sans re-saisie.
            var allowed = entry.EnteredCode != null
                || await SecurityCheckWorkflow.ForUnitPrice(
                    this, order.SalesOrder, detail, unitPrice, IsAdmin).RunAsync();
            if (!allowed) return;

            // The dialogs above yield control, so the order may have been replaced or the line
            // removed in the meantime. Going on would edit a stale order.
            if (PosContext?.OpSalesOrder != order
                || !order.SalesOrderDetails.ContainsKey(detail.SalesOrderDetailId)) return;
            try
            {
                if (detail.Status != ESalesStatus.CART)
                {
                    // Ligne envoyée : modification portée par le serveur.
                    if (!await RunServerLineEditAsync(ChangePriceTitle,
                        ViewModelService.SalesOrderDetailService
                            .SetUnitPriceOnServerAsync(unitPrice, detail, order)))
                        return;
                }
                else
                {
                    // The old price and order total are read before the local change so the event
                    // log records the values from before it. Both prices use invariant culture
                    // with two decimals, giving text such as "PRIX 4.50 A 3.00".
                    var previousUnitPrice = detail.UnitPrice;
                    var previousTotalDue = order.SalesOrder.TotalDue;
                    ViewModelService.SalesOrderDetailService
                        .SetSalesOrderDetailUnitPrice(unitPrice, detail, order);
                    RecordLinePriceChange(order, detail, EEventLogType.LineError,
                        "PRIX " + previousUnitPrice.ToString("0.00", CultureInfo.InvariantCulture)
                        + " A " + unitPrice.ToString("0.00", CultureInfo.InvariantCulture),
                        string.Empty, previousTotalDue);
                }

                // Runs after either path succeeds, so the bound line models show the new price.
                RefreshSalesOrderDetailModels();
            }
            catch (Exception exception)
            {
                // An exception from either path is logged and reported with a 3-second toast. It
                // is not rethrown.
                ViewModelService.Logger.LogError(exception, "Changer prix {SalesOrderDetailId}", detail.SalesOrderDetailId);
                await ViewModelService.ShowToastAsync(Tr("Erreur lors du changement de prix", "Error while changing the price"), 3000, "#323232", "White");
            }
        }

        /// <summary>
        /// Awaits a server edit that returns null on success or an error text. The task is already
        /// running when it is passed in, so IsBusy covers only the wait. The finally block clears
        /// IsBusy even when the call throws, and the exception's message is then treated as the
        /// error. A non-null error is shown in a warning box and yields false, so callers stop
        /// before refreshing.
        /// </summary>
        private async Task<bool> RunServerLineEditAsync(string title, Task<string> call)
        {
            IsBusy = true;
            string error;
            try
            {
                error = await call;
            }
            catch (Exception exception)
            {
                ViewModelService.Logger.LogError(exception, "{Title} sur la caisse", title);
                error = exception.Message;
            }
            finally
            {
                IsBusy = false;
            }
            if (error is null) return true;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning, title, error, null, "OK", null, null);
            return false;
        }

        /// <summary>
        /// Returns the unit price for a free-priced product: either the given price or one asked
        /// for, with the product's standard sell price as the default. Null means the dialog was
        /// cancelled or CheckUnitPriceAsync refused the price.
        /// </summary>
        private async Task<decimal?> AskFreeUnitPriceAsync(Product product, decimal? enteredPrice)
        {
            decimal? unitPrice = enteredPrice;
            if (!unitPrice.HasValue)
            {
                var answer = await ViewModelService.AskNumberAsync(
                    Tr("CONFIRMATION PRIX UNITAIRE", "UNIT PRICE CONFIRMATION"),
                    null, product.StandardUnitSellPrice.ToString("0.##", CultureInfo.CurrentCulture),
                    true, true);

                if (!answer.HasValue) return null;
                unitPrice = Convert.ToDecimal(answer.Value);
            }

            return await CheckUnitPriceAsync(product, unitPrice.Value)
                ? unitPrice
                : null;
        }

        /// <summary>
        /// A price that is at least the product's price for the current price type, and not
        /// negative, passes without a check. With a minimum of 5.00, 6.00 passes directly, while
        /// 4.00 needs the ForUnitPrice workflow, which is run with no line. Because &amp;&amp;
        /// binds tighter than ||, the workflow runs only when the direct test fails.
        /// </summary>
        private async Task<bool> CheckUnitPriceAsync(Product product, decimal unitPrice)
        {
            var minPrice = product.GetUnitPrice(CurrentPriceType.Id);
            return unitPrice >= minPrice && unitPrice >= 0
                || await SecurityCheckWorkflow.ForUnitPrice(
                    this, PosContext?.OpSalesOrder?.SalesOrder, null, unitPrice,
                    isAdmin: IsAdmin).RunAsync();
        }

        /// <summary>
        /// Quantity edits need a host with table gestures, and are refused for set element lines
        /// and return lines.
        /// </summary>
        public bool CanChangeQty(PosSalesOrderDetailModel model)
        {
            return SelvoLio.Views.PosHost.AppHost.HasTableGestures
                && !model.IsSetDetailElement
                && !IsReturnLine(model.SalesOrderDetail);
        }

        /// <summary>
        /// Sets the quantity, recomputes a percentage discount from the stored percent, the unit
        /// price and the new quantity, then refreshes derived properties. Child lines keep their
        /// ratio to the parent. Going from 2 to 3 turns a child quantity of 4 into 3 * (4 / 2) = 6,
        /// rounded to two decimals away from zero. With no children, or an originalQty of 0, the
        /// children are left as they are, which also avoids a division by zero.
        /// </summary>
        private void SetNewLineQty(SalesOrderDetail salesOrderDetail, double originalQty, double newQty)
        {
            salesOrderDetail.Qty = newQty;

            if (salesOrderDetail.DiscountPercentInfo.HasValue)
            {
                salesOrderDetail.DiscountValue = SalesOrderDetailRules.PercentDiscount(salesOrderDetail.DiscountPercentInfo.Value, salesOrderDetail.UnitPrice, salesOrderDetail.Qty);
            }

            ViewModelService.SalesOrderDetailService
                .RefreshProperties(salesOrderDetail);

            if (salesOrderDetail.SalesOrderDetails is not { Length: > 0 } || originalQty is 0)
                return;

            foreach (var subDetail in salesOrderDetail.SalesOrderDetails)
            {
                subDetail.Qty = Math.Round(newQty * (subDetail.Qty / originalQty), 2, MidpointRounding.AwayFromZero);
                ViewModelService.SalesOrderDetailService
                    .RefreshProperties(subDetail);
            }
        }

        /// <summary>
        /// Command that changes a line's quantity. The service's refusal text is shown before any
        /// entry is asked for.
        /// </summary>
        [RelayCommand]
        private async Task ChangeQty(PosSalesOrderDetailModel model)
        {
            if (model is null || PosContext?.OpSalesOrder is not { } order || !CanChangeQty(model)) return;

            var detail = model.SalesOrderDetail;

            var qtyTitle = Tr("CHANGER LA QUANTITÉ", "CHANGE THE QUANTITY");

            // Règle métier centralisée : refus explicite AVANT toute saisie.
            var qtyRefusal = global::Brimera.Objects.Services.BusinessServices.SalesOrderDetailService.GetChangeQtyRefusal(detail);
            if (qtyRefusal is not null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Info, qtyTitle, qtyRefusal,
                    null, "OK", null, null);
                return;
            }

            // The starting quantity is Qty for a CART line. For any other line it is the model's
            // EffectiveQty when positive, falling back to Qty.
            var current = detail.Status == ESalesStatus.CART
                ? detail.Qty
                : model.EffectiveQty > 0 ? model.EffectiveQty : detail.Qty;

            // A keypad Value is used directly. Otherwise the dialog allows decimals when the
            // product needs a balance reading or the current quantity has a fraction, such as 1.5.
            double? qty;
            if (!string.IsNullOrEmpty(Value))
            {
                qty = GetValue(true).Qty;
            }
            else
            {
                var product = ViewModelService.ProductService
                    .GetProduct(detail.ProductId);
                var isDecimal = product?.IsReadBalanceRequired == true
                    || current != Math.Floor(current);
                qty = await ViewModelService.AskNumberAsync(qtyTitle,
                    Tr("ENTRER UNE QUANTITE", "ENTER A QUANTITY"),
                    current.ToString(CultureInfo.InvariantCulture), isDecimal, false);
            }
            if (!qty.HasValue) return;
            // The dialog yields control. If another order has become current, the change is
            // dropped.
            if (PosContext?.OpSalesOrder != order) return;

            var target = qty.Value;
            // NaN, infinity and negative values become 0, which later leads to deleting the line.
            // A quantity equal to the current one ends the command.
            if (!double.IsFinite(target) || target < 0d) target = 0d;
            if (target == current) return;
            var isDecrease = target < current;

            // Retrait d'un élément de package : impossible.
            if (isDecrease && detail.HasPackageElementDetailFlag)
            {
                ViewModelService.ShowPopupAsync(
                    Tr("IMPOSSIBLE DE SUPPRIMER UN ELEMENT D'UN PACKAGE",
                        "CANNOT REMOVE A PACKAGE ELEMENT"), 2000, "#323232", "White");
                return;
            }
            // Promo-set ungrouping and then set lines (set, SP set or linked set flags) are
            // handled by their own flows instead of a plain quantity change.
            if (await HandledByPromoSetUngroupAsync(detail)) return;

            if (detail.HasSetFlag || detail.HasSPSetFlag || detail.HasLinkedSetFlag)
            {
                await OfferFormulaEditAsync(model);
                return;
            }

            if (!await CheckChangeQtyAllowedAsync(detail, target)) return;

            try
            {
                // A target of 0 deletes the line rather than storing a zero quantity.
                if (target == 0)
                {
                    await DeleteInternalAsync(model);
                    return;
                }

                // Decreasing a non-CART line needs a reason, and a null reason means the
                // confirmation was cancelled. All other cases use an empty reason.
                string? reason = isDecrease && detail.Status != ESalesStatus.CART
                    ? await ConfirmSentCancellationAsync(detail)
                    : string.Empty;
                if (reason is null) return;

                // CART lines change locally through SetNewLineQty. Decreases on non-CART lines
                // pass the reason, and increases on them go through the service.
                await ApplyLineChangeAsync(detail, async () =>
                {
                    if (detail.Status == ESalesStatus.CART)
                    {
                        SetNewLineQty(detail, detail.Qty, target);
                    }
                    else if (isDecrease)
                    {
                        await ChangeQtyWithReasonAsync(detail, target, reason);
                    }
                    else
                    {
                        await ViewModelService.SalesOrderDetailService
                            .ChangeQtySalesOrderDetailAsync(order, detail, target, true);
                    }
                }, true);
            }
            catch (Exception exception)
            {
                // Errors here are only logged; unlike ChangePrice, no toast is shown.
                ViewModelService.Logger.LogError(exception, "Erreur lors du changement de quantité");
            }
        }

        private static string ChangeSetTitle => Tr("CHANGER FORMULE", "CHANGE SET");

        /// <summary>
        /// Command that swaps a set line for another upgradable set product. After the same guards
        /// as ChangePrice, it lists the SP set products ordered by price and then by name, and
        /// offers them in a choice box keyed by product id.
        /// </summary>
        [RelayCommand]
        private async Task ChangeSet(PosSalesOrderDetailModel model)
        {
            if (model?.SalesOrderDetail is not { } detail
                || PosContext?.OpSalesOrder is not { } order) return;
            if (await RegisterUnreachableAsync(detail, ChangeSetTitle)) return;
            if (!await CheckLinePriceEditableAsync(model)) return;
            if (!await CanEditOrderAsync(order, ChangeSetTitle)) return;

            // Règle métier centralisée : refus avant proposition de formules.
            var setRefusal = global::Brimera.Objects.Services.BusinessServices.SalesOrderDetailService.GetChangeSetRefusal(detail);
            if (setRefusal is not null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Info, ChangeSetTitle, setRefusal,
                    null, "OK", null, null);
                return;
            }

            var formulas = ViewModelService.ProductService.GetSpSetProducts()
                .OrderBy(product => product.StandardUnitSellPrice)
                .ThenBy(product => product.Name)
                .ToList();
            if (formulas.Count == 0)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
                    ChangeSetTitle, Tr("AUCUNE FORMULE ÉVOLUTIVE", "NO UPGRADABLE SET"),
                    null, "OK", null, null);
                return;
            }

            var choice = await ViewModelService.AskChoiceAsync(
                Tr("CHOISIR UNE FORMULE", "CHOOSE A SET"),
                null, null, new ObservableCollection<ChoiceItem>(formulas.Select(product =>
                    new ChoiceItem
                    {
                        Name = $"{product.Name} : {product.StandardUnitSellPrice.ToString("0.00", CultureInfo.CurrentCulture)}",
                        Value = product.ProductId.ToString()
                    })));
            // A missing choice, or an id that does not parse as a Guid, ends the command. The
            // parsed id is then matched back against the listed formulas.
            if (choice?.Value is not { } sourceId || !Guid.TryParse(sourceId, out var targetId))
                return;

            var target = formulas.FirstOrDefault(product => product.ProductId == targetId);
            if (target is null) return;
            var unitPrice = target.StandardUnitSellPrice;
            var priceTypeId = PriceTypeMode.NORMAL.Id;

            // This is the same stale-order check as in ChangePrice, done after the choice dialog.
            if (PosContext?.OpSalesOrder != order
                || !order.SalesOrderDetails.ContainsKey(detail.SalesOrderDetailId)) return;
            try
            {
                // Choosing the line's current product changes nothing.
                if (detail.ProductId == target.ProductId) return;

                if (detail.Status != ESalesStatus.CART)
                {
                    // Ligne envoyée : remplacement de formule porté par le serveur.
                    if (!await RunServerLineEditAsync(ChangeSetTitle,
                            ViewModelService.SalesOrderDetailService
                                .ChangeSetOnServerAsync(target, detail, order)))
                        return;
                }
                else
                {
                    // CART lines are swapped locally, using the target's standard sell price and
                    // the NORMAL price type read above.
                    ViewModelService.SalesOrderDetailService.ChangeSetProductOffline(
                        target, unitPrice, priceTypeId, detail, order);
                }

                RefreshSalesOrderDetailModels();
                await ViewModelService.ShowToastAsync(
                    Tr($"FORMULE : {target.Name}", $"SET: {target.Name}"), 2000, "#323232", "White");
            }
            catch (Exception exception)
            {
                ViewModelService.Logger.LogError(exception, "Changer formule {SalesOrderDetailId}", detail.SalesOrderDetailId);
                await ViewModelService.ShowToastAsync(Tr("Erreur lors du changement de formule", "Error while changing the set"), 3000, "#323232", "White");
            }
        }

        /// <summary>
        /// True when the product exists and has something to configure: a set, a composition,
        /// modifiers or at least one adjective category.
        /// </summary>
        public bool CanEditConfiguration(PosSalesOrderDetailModel model)
        {
            var product = ViewModelService.ProductService.GetProduct(model.SalesOrderDetail.ProductId);
            return product is not null
                && (product.IsSetRequired
                    || product.IsCompositionRequired
                    || product.IsModifierRequired
                    || !string.IsNullOrWhiteSpace(product.AdjectiveCategory)
                    || !string.IsNullOrWhiteSpace(product.AdjectiveCategory2)
                    || !string.IsNullOrWhiteSpace(product.AdjectiveCategory3));
        }

        /// <summary>
        /// Formula lines are those whose product requires a set or a composition. Modifiers or
        /// adjectives alone do not count.
        /// </summary>
        public bool IsFormulaLine(PosSalesOrderDetailModel model)
        {
            var product = ViewModelService.ProductService
                .GetProduct(model.SalesOrderDetail.ProductId);
            return product is not null
                && (product.IsSetRequired || product.IsCompositionRequired);
        }

        /// <summary>
        /// Command that reopens a line's configuration, with the editor chosen from the product.
        /// Set or composition products reopen the set session with this line and its existing
        /// formula entries. Products that do not require modifiers fall through to EditAdjectives,
        /// and all others open the modifier overlay.
        /// </summary>
        [RelayCommand]
        private async Task EditConfiguration(PosSalesOrderDetailModel model)
        {
            if (PosContext?.OpSalesOrder is null || PosAppearanceConfig is null) return;
            var detail = model.SalesOrderDetail;
            if (!await CheckReturnLineEditableAsync(detail)) return;

            var product = ViewModelService.ProductService.GetProduct(detail.ProductId);
            if (product is not null && (product.IsSetRequired || product.IsCompositionRequired))
            {
                var entries = new List<PosSetDraftEntry> { ExistingFormulaEntry(detail, product) };
                entries.AddRange(ExistingFormulaEntries(detail.SalesOrderDetailId));
                await ShowSetSessionAsync(entries);
                return;
            }
            if (product?.IsModifierRequired != true)
            {
                await EditAdjectives(model);
                return;
            }

            var info = CreateEditInfo(detail);
            // Only composition elements are sent to the modifier overlay. The other children are
            // set aside and appended to the confirmed result so they survive the edit.
            var retainedModifiers = info.Details
                .Where(child => child.DetailType != DetailTypeFlags.CompoElement)
                .ToList();
            info.Details.RemoveAll(child => child.DetailType != DetailTypeFlags.CompoElement);
            var (confirmed, changedInfo) = await ViewModelService.ShowPosDetailModifierOverlayAsync(
                PosContext, PosAppearanceConfig, info, product);
            if (!confirmed || changedInfo is null) return;

            changedInfo.Details.AddRange(retainedModifiers);
            await ReplaceConfiguredLineAsync(detail, changedInfo);
        }

        /// <summary>
        /// Builds the add-info the overlays edit from an existing line and, recursively, its
        /// children. Adjectives are sorted by Index: the first two fill Adjective1 and Adjective2,
        /// and the rest are joined with newlines into Adjective3, so [a, b, c, d] gives a, b and
        /// "c\nd". Cancelled children and tax-part element children are left out.
        /// </summary>
        private AddSalesOrderDetailInfo CreateEditInfo(SalesOrderDetail detail)
        {
            var info = ViewModelService.SalesOrderDetailService.GetAddInfo(detail);
            var adjectives = detail.SalesOrderDetailAdjectives?
                .OrderBy(adjective => adjective.Index)
                .Select(adjective => adjective.Name)
                .ToArray() ?? [];

            info.Adjective1 = adjectives.ElementAtOrDefault(0);
            info.Adjective2 = adjectives.ElementAtOrDefault(1);
            info.Adjective3 = adjectives.Length > 2 ? string.Join("\n", adjectives.Skip(2)) : null;
            info.TaxId = detail.TaxId;
            foreach (var child in detail.SalesOrderDetails ?? [])
            {
                if (!child.IsCancelled && !child.HasTaxPartElementDetailFlag)
                    info.Details.Add(CreateEditInfo(child));
            }
            return info;
        }

        /// <summary>
        /// Adds the edited line back under the same parent after the edit-line security check,
        /// wrapped in ApplyLineChangeAsync for this detail. When the info is a tax-part element,
        /// its children are added instead of the info itself.
        /// </summary>
        private async Task ReplaceConfiguredLineAsync(SalesOrderDetail detail, AddSalesOrderDetailInfo info)
        {
            if (PosContext?.OpSalesOrder is not { } order) return;
            if (!await SecurityCheckWorkflow.ForEditLine(
                    this, order.SalesOrder, detail, IsAdmin).RunAsync()) return;

            var parent = detail.ParentSalesOrderDetailId is { } parentId
                ? ViewModelService.SalesOrderDetailService.FindSalesOrderDetail(order, parentId)
                : null;
            await ApplyLineChangeAsync(detail, async () =>
            {
                IList<AddSalesOrderDetailInfo> infos = info.DetailType == DetailTypeFlags.TaxPartElement
                    ? info.Details.ToList()
                    : new List<AddSalesOrderDetailInfo> { info };
                await ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(
                    infos, order, parent, parent);
            }, true);
        }

        /// <summary>
        /// Command that edits a line's adjectives. Products with no adjective category fall through
        /// to EditItem's free comments.
        /// </summary>
        [RelayCommand]
        private async Task EditAdjectives(PosSalesOrderDetailModel model)
        {
            if (PosContext?.OpSalesOrder is null || PosAppearanceConfig is null) return;
            var detail = model.SalesOrderDetail;
            if (!await CheckReturnLineEditableAsync(detail)) return;
            var product = ViewModelService.ProductService
                .GetProduct(detail.ProductId);
            if (product is null
                || string.IsNullOrWhiteSpace(product.AdjectiveCategory)
                    && string.IsNullOrWhiteSpace(product.AdjectiveCategory2)
                    && string.IsNullOrWhiteSpace(product.AdjectiveCategory3))
            {
                await EditItem(model);
                return;
            }

            if (!await SecurityCheckWorkflow.ForEditLine(
                    this, PosContext.OpSalesOrder.SalesOrder, detail, IsAdmin).RunAsync()) return;

            var info = CreateEditInfo(detail);
            var (confirmed, changedInfo) = await ViewModelService.ShowPosDetailAdjectiveOverlayAsync(PosContext,
                PosAppearanceConfig, info, product, null, true);

            if (!confirmed || changedInfo is null) return;

            // Blank choices are dropped. Names equal to the existing ones in Index order end the
            // command; order matters, so [x, y] against an existing [y, x] counts as a change.
            var names = new[] { changedInfo.Adjective1, changedInfo.Adjective2, changedInfo.Adjective3 }
                .Where(adjective => !string.IsNullOrWhiteSpace(adjective))
                .ToArray();

            var existingNames = detail.SalesOrderDetailAdjectives?
                .OrderBy(adjective => adjective.Index)
                .Select(adjective => adjective.Name)
                ?? [];
            if (names.SequenceEqual(existingNames)) return;

            await ApplyLineChangeAsync(detail, () =>
            {
                ViewModelService.SalesOrderDetailService
                    .AddAdjectivesOffline(detail, names, PosContext.OpSalesOrder);
                return Task.CompletedTask;
            }, true);
        }

        /// <summary>
        /// Command that edits a line's free comments through the comment overlay, after the
        /// edit-line security check.
        /// </summary>
        [RelayCommand]
        private async Task EditItem(PosSalesOrderDetailModel model)
        {
            if (model is null || PosContext?.OpSalesOrder is null) return;
            var salesOrderDetail = model.SalesOrderDetail;
            if (!await CheckReturnLineEditableAsync(salesOrderDetail)) return;
            if (!await SecurityCheckWorkflow.ForEditLine(
                    this, PosContext.OpSalesOrder.SalesOrder, salesOrderDetail, IsAdmin).RunAsync()) return;

            var product = ViewModelService.ProductService
                .GetProduct(salesOrderDetail.ProductId);
            // The overlay reports through a callback, so a TaskCompletionSource turns the callback
            // into an awaitable result, and a cancel gives null. RunContinuationsAsynchronously
            // keeps the code after the await from running inside the callback.
            var completion = new TaskCompletionSource<string[]>(
                TaskCreationOptions.RunContinuationsAsynchronously);
            await ViewModelService.ShowPosCommentOverlayAsync(
                PosContext, PosAppearanceConfig, salesOrderDetail, product,
                (result, finalComments) => completion.TrySetResult(result ? finalComments : null),
                PosAppearanceConfig?.General?.Palette);
            var comments = await completion.Task;

            if (comments != null)
            {
                var existingNames = salesOrderDetail.SalesOrderDetailAdjectives?
                    .OrderBy(adjective => adjective.Index)
                    .Select(adjective => adjective.Name)
                    ?? [];
                // Comments equal to the existing adjectives in Index order end the command.
                if (comments.SequenceEqual(existingNames)) return;

                // The last argument is false when receipts go to a pad and true otherwise.
                await ApplyLineChangeAsync(salesOrderDetail, () =>
                {
                    ViewModelService.SalesOrderDetailService
                        .AddAdjectivesOffline(salesOrderDetail, comments, PosContext.OpSalesOrder);
                    return Task.CompletedTask;
                }, !PosReceiptDestination.IsPad);
            }
        }
    }
}
