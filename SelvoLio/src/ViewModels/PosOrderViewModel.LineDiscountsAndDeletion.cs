/*
 * Marks an order line complimentary, discounts it, or deletes or cancels it on the POS order
 * screen. Each action runs its guards first: an order must be open, the register must be
 * reachable, the line's price must be editable, the refusal rules must pass, and the security
 * workflow must succeed. It then asks for any amounts and a reason. A change is either applied
 * offline, with an audit event from RecordLinePriceChange, or sent through a server line edit, and
 * the line models are refreshed afterwards. ConfirmReasonAsync is shared by the complimentary,
 * discount and deletion flows, and it returns null on every decline so that callers can stop
 * before changing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel for POS Order Management Page
/// </summary>
public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Gives the line (isFree true) or removes its complimentary status (isFree false). Every
    /// refusal or cancelled prompt returns without touching the line.
    /// </summary>
    private async Task SetLineFreeAsync(PosSalesOrderDetailModel model, bool isFree)
    {
        if (model?.SalesOrderDetail == null ||
            PosContext?.OpSalesOrder is not { } order) return;

        // The reachability check runs only when giving. Removing the complimentary status skips
        // it.
        if (isFree && await RegisterUnreachableAsync(
            model.SalesOrderDetail, Tr("OFFERT", "COMPLIMENTARY")))
            return;
        if (!await CheckLinePriceEditableAsync(model)) return;
        if (RefuseLineForFree(model.SalesOrderDetail)) return;
        // This comes after the refusal checks but before the security workflow, so asking for the
        // state the line already has never triggers a security prompt.
        if (model.SalesOrderDetail.IsFree == isFree) return;

        // Single security check (profile right + active person code)
        if (!await SecurityCheckWorkflow.ForFree(this,
                order.SalesOrder, model.SalesOrderDetail, IsAdmin).RunAsync())
            return;

        var detail = model.SalesOrderDetail;
        // Give only part of the quantity (e.g. 1 out of 3); bar products
        // and fractional quantities accept a fractional amount.
        var qty = detail.Qty;
        string reason = null;
        if (isFree)
        {
            bool isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            string title = isFrench ? "OFFERT" : "COMPLIMENTARY";
            // Lines in a set, special-price set or linked set cannot be split, so a yes/no
            // confirmation for the full quantity replaces the quantity prompt.
            if (detail.HasSetFlag || detail.HasSPSetFlag || detail.HasLinkedSetFlag)
            {
                var complimentaryDecision = new System.Threading.Tasks.TaskCompletionSource<bool?>();
                await ViewModelService.ShowConfirmDialog(
                    isFrench ? "CONFIRMATION" : "CONFIRM",
                    isFrench
                        ? $"OFFRIR {detail.Qty} {detail.Name}?\nFRACTIONNEMENT NON GEREE"
                        : $"GIVE {detail.Qty} {detail.Name}?\nSPLITTING NOT SUPPORTED",
                    null, isFrench ? "Non" : "No", isFrench ? "Oui" : "Yes",
                    result => complimentaryDecision.TrySetResult(result));
                // The lifted negation keeps null as null and the ?? turns it into true. Both "No"
                // (false) and a dismissed dialog (null) therefore return, and only true continues.
                if (!await complimentaryDecision.Task ?? true) return;
            }
            else if (detail.Qty > 1)
            {
                var product = ViewModelService.ProductService.GetProduct(detail.ProductId);
                // This flag allows fractional entry for products read from a balance, or when the
                // current quantity is fractional. For example, 2.5 differs from Math.Floor(2.5) =
                // 2, so the flag is set.
                bool barProduct = product?.IsReadBalanceRequired == true
                                  || detail.Qty != Math.Floor(detail.Qty);
                // The prompt proposes the full line quantity, formatted with the invariant
                // culture.
                var given = await ViewModelService.AskNumberAsync(
                    title,
                    isFrench ? "ENTRER QUANTITE OFFERT : " + detail.Name
                             : "ENTER QUANTITY TO GIVE: " + detail.Name,
                    detail.Qty.ToString(CultureInfo.InvariantCulture),
                    barProduct);
                if (given == null) return;
                // NaN, infinity, zero and negative entries are refused with a message and nothing
                // changes.
                if (!double.IsFinite(given.Value) || given.Value <= 0)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(
                        MessageBoxType.Info, title,
                        isFrench ? "Saisir une quantité positive."
                                 : "Enter a positive quantity.");
                    return;
                }
                // The entry is clamped to the line quantity: entering 5 on a quantity of 3 gives
                // 3, which then counts as giving the whole line.
                qty = Math.Min(given.Value, detail.Qty);
            }

            // Reason BEFORE the resulting change: any decline cancels cleanly.
            var functionSecurityOptions = ViewModelService.SystemConfigurationStateService
                .GetFunctionSecurityManager().Options;
            // When free reasons are enabled, a reason is required, and a declined reason returns
            // before any change.
            if (functionSecurityOptions.IsReasonFreeUsed)
            {
                reason = await ConfirmReasonAsync(
                    isFrench ? "CHOISIR UNE RAISON" : "CHOOSE A REASON",
                    functionSecurityOptions.UseWarningReason
                        ? FunctionSecurityOptions.WarningReasonMessage
                        : (isFrench ? "OFFRIR '" + detail.Name + "' : motif obligatoire." : "GIVE '" + detail.Name + "': a reason is required."),
                    EPreparedMessageType.Offert);
                if (reason == null) return;
            }
        }

        // Apply offline only if no kitchen-sent quantity would remain
        // billable with no control trace; otherwise always go through the
        // server (complimentary recalculation + per-piece traceability).
        if (!isFree || (qty >= detail.Qty && detail.Status == ESalesStatus.TempSaved))
        {
            // TotalDue is captured before the change so that the audit event can record the
            // difference afterwards.
            var totalBefore = order.SalesOrder.TotalDue;
            // The reason is stored on the line only when giving. Removal keeps AdditionalInfo
            // unchanged.
            if (isFree && reason != null) detail.AdditionalInfo = reason;
            ViewModelService.SalesOrderDetailService.FreeSalesOrderDetail(detail, order.SalesOrder, true, isFree);
            // Totals are recomputed before the event is recorded, so TotalDue already includes the
            // change when the event's Value is computed.
            ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
            RecordLinePriceChange(order, detail,
                EEventLogType.ProductComplimentary,
                isFree ? "OFFERT" : "RETRAIT OFFERT", reason ?? string.Empty, totalBefore);
        }
        else
        {
            // A line that is still TempSaved but given only partly, such as 1 of 3, goes to the
            // server. The order is saved on the register first, and a failed save stops before the
            // server edit.
            if (detail.Status == ESalesStatus.TempSaved
                && !await SaveOrderOnRegisterAsync("OFFERT", order)) return;
            // If the server edit fails, the method returns and the refresh below is skipped.
            if (!await RunServerLineEditAsync("OFFERT",
                    ViewModelService.SalesOrderDetailService.FreeOnServerAsync(qty, reason, detail, order))) return;
        }

        // Reached after either path, so the displayed lines match the detail objects.
        RefreshSalesOrderDetailModels();
    }

    /// <summary>
    /// With no percentage argument, SetLineDiscountAsync chooses between the catalogue and the
    /// percentage prompt.
    /// </summary>
    [RelayCommand] private Task Discount(PosSalesOrderDetailModel model) => SetLineDiscountAsync(model);
    /// <summary>
    /// Passing 0 removes the discount. Zero becomes a zero Amount value, the refusal rules are
    /// skipped, and no reason is asked.
    /// </summary>
    [RelayCommand] private Task RemoveDiscount(PosSalesOrderDetailModel model) => SetLineDiscountAsync(model, 0);

    /// <summary>
    /// Applies a discount to one line. A null percent means the value is asked from the user. Every
    /// cancelled prompt or refusal returns with the line unchanged and Value not cleared.
    /// </summary>
    private async Task SetLineDiscountAsync(PosSalesOrderDetailModel model, double? percent = null)
    {
        if (model?.SalesOrderDetail == null ||
            PosContext?.OpSalesOrder is not { } order) return;

        // Unlike the complimentary flow, the reachability check runs for removal too.
        if (await RegisterUnreachableAsync(
            model.SalesOrderDetail, Tr("REMISE", "DISCOUNT"))) return;
        if (!await CheckLinePriceEditableAsync(model)) return;
        // The refusal rule is skipped for a percent of 0, so it does not block removing a
        // discount.
        if (percent != 0 && RefuseLineForDiscount(model.SalesOrderDetail)) return;
        if (!await SecurityCheckWorkflow.ForDiscount(this,
                order.SalesOrder, model.SalesOrderDetail, IsAdmin).RunAsync())
            return;

        double discountValue;
        ESpecialOfferType offerType;
        string action;
        // The catalogue is offered only when no percentage was passed and Value is empty. A
        // non-empty Value leads to the percentage prompt instead.
        if (percent == null && string.IsNullOrEmpty(Value))
        {
            // No direct percentage: offer the catalogue first so that a
            // predefined discount (e.g. 25%) is one tap away.
            var choice = await AskLineDiscountAsync(model.SalesOrderDetail);
            if (choice == null) return;
            (discountValue, offerType, action) = choice.Value;
        }
        else
        {
            // An explicit percent is kept, and only a null one is asked for.
            percent ??= await AskDiscountPercentAsync("REMISE", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Pourcentage de 0 à 100" : "Percentage from 0 to 100");
            if (percent == null) return;
            // Discounts are stored as negative values: 25 % becomes -0.25. The amount branch of
            // AskLineDiscountAsync also negates its value.
            discountValue = -percent.Value / 100d;
            // Zero is recorded as an Amount, so the computation below casts 0 instead of taking a
            // percentage of the subtotal.
            offerType = percent == 0 ? ESpecialOfferType.Amount : ESpecialOfferType.Percentage;
            action = percent == 0
                ? "RETRAIT REMISE"
                : "REMISE " + percent.Value.ToString(CultureInfo.InvariantCulture) + " %";
        }

        // Business rule, shared with the server invariant.
        var lineToDiscount = model.SalesOrderDetail;
        // For a percentage, the amount is derived from the subtotal using the negative fraction.
        // For an amount, the value is already the negative money figure and is only cast to
        // decimal.
        var discountAmount = offerType == ESpecialOfferType.Percentage
            ? SalesOrderDetail.DiscountFromPercent(lineToDiscount.SubTotal, discountValue)
            : (decimal)discountValue;
        // A zero value (removal) skips the refusal rules.
        if (discountValue != 0)
        {
            var refusal = SalesOrderDetailRules.DiscountRefusal(
                lineToDiscount.UnitPrice, lineToDiscount.IsFree,
                lineToDiscount.SubTotal, discountAmount);
            if (refusal != null)
            {
                // The popup is not awaited, and the method returns with the line unchanged.
                ViewModelService.ShowPopupAsync(refusal, 2000);
                return;
            }
        }

        // Reason before the change (security summary when enabled).
        string reason = null;
        var functionSecurityOptions = ViewModelService.SystemConfigurationStateService
            .GetFunctionSecurityManager().Options;
        // A reason is only required for a non-zero discount, so removing a discount never asks for
        // one.
        if (discountValue != 0 && functionSecurityOptions.IsReasonDiscountUsed)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            reason = await ConfirmReasonAsync(
                french ? "REMISE" : "DISCOUNT",
                functionSecurityOptions.UseWarningReason
                    ? FunctionSecurityOptions.WarningReasonMessage
                    : (french ? "Motif obligatoire." : "Reason required."),
                EPreparedMessageType.Remise);
            if (reason == null) return;
        }

        // Lines no longer TempSaved are changed through the server. TempSaved lines are changed
        // offline and get an audit event here.
        if (model.SalesOrderDetail.Status != ESalesStatus.TempSaved)
        {
            if (!await RunServerLineEditAsync("REMISE",
                    ViewModelService.SalesOrderDetailService.SetDiscountOnServerAsync(
                        discountValue, offerType, model.SalesOrderDetail, order, reason))) return;
        }
        else
        {
            var totalBefore = order.SalesOrder.TotalDue;
            ViewModelService.SalesOrderDetailService.SetSalesOrderDetailDiscount(
                discountValue, offerType, model.SalesOrderDetail, order, reason);
            RecordLinePriceChange(order, model.SalesOrderDetail,
                EEventLogType.ProductDiscount, action, reason ?? string.Empty, totalBefore);
        }

        // Value is cleared only after a successful change, so an early return leaves the typed
        // value in place.
        ClearValue();
        RefreshSalesOrderDetailModels();
    }

    /// <summary>
    /// Price changes on a line belonging to a mixed set, a special-price
    /// set or a menu set are refused: touching one piece would corrupt
    /// the prices the linked pieces are priced from.
    /// </summary>
    private async Task<bool> CheckLinePriceEditableAsync(PosSalesOrderDetailModel model)
    {
        // Return-line restrictions are checked first. When they refuse, the set message below is
        // not shown.
        if (!await CheckReturnLineEditableAsync(model.SalesOrderDetail)) return false;
        // Only set components are blocked here. Standalone lines pass.
        if (!model.IsSetDetailElement) return true;
        bool isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
            isFrench ? "Remise / Offert" : "Discount / Complimentary item",
            isFrench ? "Modifier la formule entière, pas un de ses composants."
                     : "Change the whole set, not one of its components.");
        return false;
    }

    /// <summary>
    /// Audit trace of a discount / complimentary change, with the
    /// displayed amount impact.
    /// </summary>
    private void RecordLinePriceChange(OpSalesOrder order, SalesOrderDetail detail,
        EEventLogType type, string action, string reason, decimal originalTotal)
    {
        // The event goes into the order's own EventLogs. Value is the current TotalDue minus the
        // total passed in: for example, giving a 10.00 line on a 30.00 order gives 20.00 − 30.00 =
        // −10.00. Callers pass string.Empty for a missing reason, so no reason suffix is added.
        order.EventLogs.Add(new EventLog
        {
            EventLogId = Guid.NewGuid(),
            Date = BusinessContext.Current.ServerDateTimeNow,
            UserLogin = ViewModelService.UserService.GetCurrentUserLogin(),
            PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName(),
            Category = "COMMANDE",
            Type = type,
            SourceSalesOrderId = order.SalesOrder.SalesOrderId,
            SourceSalesOrderDetailId = detail.SalesOrderDetailId,
            SourceInfo = order.SalesOrder.GetActualNumber(),
            Message = $"{action} : {detail.Qty} {detail.Name}"
                      + (reason.Length == 0 ? string.Empty : " — MOTIF : " + reason),
            Value = order.SalesOrder.TotalDue - originalTotal
        });
    }

    /// <summary>
    /// Choice of a predefined discount (catalogue or security summary)
    /// for a sent line, then of the whole-product / cheapest-piece rule.
    /// </summary>
    private async Task<(double Value, ESpecialOfferType Type, string Action)?> AskLineDiscountAsync(
        SalesOrderDetail detail)
    {
        // The list always starts with Percentage and Amount, followed by active line-level
        // percentage or amount offers sorted by name. A null offer list yields none.
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string title = french ? "REMISE" : "DISCOUNT";
        var presets = (ViewModelService.ConfigDataStore.GetConfigObject().SpecialOffers
                           ?? Array.Empty<SpecialOffer>())
            .Where(offer => offer.IsActive && offer.Target == ESpecialOfferTarget.SalesOrderDetail
                && offer.Type is ESpecialOfferType.Percentage or ESpecialOfferType.Amount)
            .OrderBy(offer => offer.Name).ToList();

        var options = new List<ChoiceItem>
        {
            new ChoiceItem { Name = french ? "Pourcentage" : "Percentage", Value = "percent" },
            new ChoiceItem { Name = french ? "Montant" : "Amount", Value = "amount" }
        };
        options.AddRange(presets.Select(offer => new ChoiceItem
        {
            Name = offer.Name + " : " + offer.DisplayedValue, Value = offer.SpecialOfferId.ToString()
        }));

        var selected = await ViewModelService.AskChoiceAsync(title, null, null, options, 1);
        // A cancelled choice, or one with a null Value, returns null and the caller stops.
        if (selected?.Value is not { } selectedValue) return null;

        double? value;
        if (selectedValue == "percent")
        {
            var percent = await AskDiscountPercentAsync(title,
                french ? "Pourcentage de 0 à 100" : "Percentage from 0 to 100");
            if (percent == null) return null;
            // Follows the same sign convention and zero-means-removal labelling as the direct
            // percentage branch of SetLineDiscountAsync.
            return (-percent.Value / 100d, percent == 0 ? ESpecialOfferType.Amount
                : ESpecialOfferType.Percentage,
                percent == 0 ? "RETRAIT REMISE"
                : "REMISE " + percent.Value.ToString(CultureInfo.InvariantCulture) + " %");
        }
        if (selectedValue == "amount")
        {
            value = await ViewModelService.AskNumberAsync(title,
                french ? "ENTRER REMISE EN MONTANT" : "ENTER DISCOUNT AMOUNT", "0", true);
            if (value == null) return null;
            // Non-finite and negative amounts are refused. Zero is accepted and labelled as a
            // removal.
            if (!double.IsFinite(value.Value) || value < 0)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Info, title,
                    french ? "Saisir un montant positif." : "Enter a positive amount.");
                return null;
            }
            // The amount is negated for storage. The action text uses two decimals, so 3.5 gives
            // "REMISE 3.50".
            return (-value.Value, ESpecialOfferType.Amount,
                value == 0 ? "RETRAIT REMISE"
                : "REMISE " + value.Value.ToString("0.00", CultureInfo.InvariantCulture));
        }

        // Any other choice value is an offer id. An id that cannot be parsed, or that is missing
        // from the filtered presets, returns null.
        if (!Guid.TryParse(selectedValue, out var offerId)) return null;
        var preset = presets.FirstOrDefault(offer => offer.SpecialOfferId == offerId);
        // -Math.Abs makes the stored value negative whichever sign the preset holds. For example,
        // 0.25 and -0.25 both give -0.25, and the preset's own type is kept.
        return preset == null ? null : (-Math.Abs(preset.Value), preset.Type, "REMISE " + preset.Name);
    }

    /// <summary>
    /// Batch reason recorded for the given order, or null.
    /// </summary>
    private string BatchReasonOf(Guid salesOrderId)
        => _BatchReasons.GetValueOrDefault(salesOrderId);

    /// <summary>
    /// Removes a line from the order; a return line is cancelled without
    /// refund or stock movement.
    /// </summary>
    private async Task DeleteInternalAsync(PosSalesOrderDetailModel model)
    {
        // Return lines are cancelled locally with an audit trace. All other lines have their
        // quantity set to 0 after a kitchen-cancellation reason is given.
        if (PosContext?.OpSalesOrder == null) return;

        if (IsReturnLine(model.SalesOrderDetail))
        {
            var order = PosContext.OpSalesOrder;
            var detail = model.SalesOrderDetail;
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            var title = fr ? "Annuler le retour" : "Cancel return";
            var reason = await ConfirmReasonAsync(title,
                fr ? "Annuler cette ligne de retour, sans remboursement ni mouvement de stock ?"
                   : "Cancel this return line without a refund or stock movement?",
                EPreparedMessageType.Cancellation);
            // If the user declines, or a different order is open when the dialog closes, the
            // method returns without changing anything.
            if (reason == null || !ReferenceEquals(OpSalesOrder, order)) return;
            // Kitchen acknowledgement/other pieces may have arrived while the
            // reason dialog was open. Recheck the current line before either
            // mutation so a late PrepareCook cannot make us mark a printed
            // document as cancelled.
            if (!order.SalesOrderDetails.TryGetValue(detail.SalesOrderDetailId, out var current)
                || !ReferenceEquals(current, detail) || detail.IsCancelled
                || order.IsReadMode || (int)order.SalesOrder.Status > (int)ESalesStatus.PartiallyDelivered)
            {
                // Covers a line that was replaced or already cancelled, a read-only order, or an
                // order status beyond PartiallyDelivered.
                await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Warning, title,
                    fr ? "Annuler la ligne principale du retour encore ouvert." : "Cancel the main line of the open return.");
                return;
            }
            try
            {
                // Accounting trace only: no refund and no return-stock
                // document. The event is computed on a copy of the order
                // with the line cancelled.
                var cancelOrder = new OpSalesOrder(
                    ObjectHelper.DeserializeObject<SalesOrder>(
                        ObjectHelper.SerializeObject(order.SalesOrder, false), false))
                {
                    // The copied dictionary lets the cancelled copy replace the entry without
                    // touching the live order. EventLogs is the same list, so the event recorded
                    // on the copy lands in the real order's log.
                    SalesOrderDetails = order.SalesOrderDetails.ToDictionary(x => x.Key, x => x.Value),
                    EventLogs = order.EventLogs
                };
                // The line is copied and cancelled only on the copy. After the refresh,
                // cancelOrder's TotalDue excludes the line while the live order's TotalDue is
                // still the earlier total, and their difference becomes the event's Value.
                var cancelled = ObjectHelper.DeserializeObject<SalesOrderDetail>(
                    ObjectHelper.SerializeObject(detail, false), false);
                cancelled.IsCancelled = true;
                cancelOrder.SalesOrderDetails[detail.SalesOrderDetailId] = cancelled;
                ViewModelService.SalesOrderService.RefreshPropertiesOffline(cancelOrder);
                RecordLinePriceChange(cancelOrder, detail,
                    EEventLogType.ProductCancelled, "ANNULATION RETOUR SANS REMBOURSEMENT / SANS MOUVEMENT DE STOCK",
                    reason, order.SalesOrder.TotalDue);
                // The live line is cancelled only after the event has been recorded. The live
                // totals are then recomputed.
                detail.IsCancelled = true;
                // Keeping TotalDue current in service views follows the
                // normal offline-edit pattern.
                ViewModelService.SalesOrderService.RefreshPropertiesOffline(order);
                RefreshSalesOrderDetailModels();
            }
            catch (Exception ex)
            {
                // Nothing is rolled back: the event or the cancellation may already be applied,
                // which is why the message asks the user to check the order.
                ViewModelService.Logger.LogError(ex,
                    "Annulation du retour {SalesOrderDetailId}", detail.SalesOrderDetailId);
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    fr ? "L'annulation du retour n'a pas pu être entièrement actualisée. Vérifier le ticket avant de recommencer."
                       : "Return cancellation could not be fully refreshed. Check the order before trying again.",
                    ex.Message);
            }
            return;
        }

        // Returns null when the user declines, and an empty string for a line that needs no
        // kitchen reason.
        var kitchenReason = await ConfirmSentCancellationAsync(model.SalesOrderDetail);
        if (kitchenReason == null) return;
        try
        {
            var salesOrderDetail = model.SalesOrderDetail;
            // An item already sent to the kitchen leaves one flat receipt
            // line that says it was cancelled afterwards.
            if (CanReprintKitchenLine(model))
            {
                await ApplyLineChangeAsync(salesOrderDetail, async () =>
                    await ChangeQtyWithReasonAsync(salesOrderDetail, 0, kitchenReason), true);
                return;
            }
            await ChangeQtyWithReasonAsync(salesOrderDetail, 0, kitchenReason);
            // The stock refresh is started without being awaited, so the line models are refreshed
            // straight away.
            FireAndForget.Forget(RefreshStockProperties(false), nameof(DeleteInternalAsync));
            RefreshSalesOrderDetailModels();

            await ViewModelService.ShowToastAsync(model.TranslatedName + " supprimé", 5000);
        }
        catch (Exception ex)
        {
            // Errors are only logged, and no message is shown to the user.
            ViewModelService.Logger.LogError(ex, "Erreur lors de la suppression d'un article du panier");
        }
    }


    private async Task<string> ConfirmSentCancellationAsync(SalesOrderDetail detail)
    {
        // Lines that have never been sent and are still TempSaved need no reason. The empty string
        // differs from null, which callers treat as a cancellation.
        if (detail.SendStatus < 1
            && detail.Status == ESalesStatus.TempSaved)
            return string.Empty;
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string title = french ? "Annulation cuisine" : "Kitchen cancellation";
        string warning = french
            ? "Article déjà envoyé : la cuisine doit être avertie. Motif obligatoire."
            : "Already sent: the kitchen must be notified. A reason is required.";
        return await ConfirmReasonAsync(title, warning, EPreparedMessageType.KitchenCancellation);
    }

    /// <summary>
    /// The supplied reasons, the free written reason, then a final
    /// confirmation. A decline or empty reason cancels the action cleanly.
    /// </summary>
    private async Task<string> ConfirmReasonAsync(string title, string warning, EPreparedMessageType reasonType)
    {
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        string reason = null;
        // Prepared messages of the requested type are offered, skipping blank entries and "-"
        // placeholders.
        var options = (ViewModelService.ConfigDataStore.GetConfigObject().PreparedMessages ?? System.Array.Empty<PreparedMessage>())
            .Where(message => message.Type == reasonType && !string.IsNullOrWhiteSpace(message.Message) && message.Message != "-")
            .Select(message => new ChoiceItem { Name = message.Message, Value = message.Message })
            .ToList();
        // With no prepared messages, the code goes straight to the free-text prompt.
        if (options.Count > 0)
        {
            // The "other reason" entry carries an empty value, which leads to the free-text prompt
            // below.
            options.Add(new ChoiceItem { Name = french ? "Autre motif…" : "Other reason…", Value = string.Empty });
            var selected = await ViewModelService.AskChoiceAsync(title, warning, null, options, 1);
            if (selected == null) return null;
            reason = selected.Value;
        }
        // The free-text prompt is also reached when the chosen value is empty or one of the
        // OtherReasons/OtherReason constants.
        if (string.IsNullOrWhiteSpace(reason) || reason == PreparedMessage.OtherReasons
            || reason == PreparedMessage.OtherReason)
        {
            reason = await ViewModelService.AskTextAsync(title, string.Empty, true, warning);
            if (reason == null) return null;
            // A blank written reason is refused with a warning and counts as a decline.
            if (string.IsNullOrWhiteSpace(reason))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
                    title, french ? "Action refusée : saisir un motif." : "Action refused: enter a reason.");
                return null;
            }
        }

        // Final affirmative confirmation with the reason visible above it.
        var confirmation = new System.Threading.Tasks.TaskCompletionSource<bool?>();
        await ViewModelService.ShowConfirmDialog(title, warning + "\n" + reason, null,
            french ? "Non" : "No", french ? "Confirmer" : "Confirm",
            result => confirmation.TrySetResult(result));
        // Only an explicit true confirms, and the reason is returned trimmed. "No" or a dismissed
        // dialog returns null.
        return await confirmation.Task == true ? reason.Trim() : null;
    }

    /// <summary>
    /// Per-order batch use, for administrators and managers.
    /// </summary>
    public bool CanUseOrderBatch => IsAdmin || CurrentUserLogin.HasRole(Role.Manager);
}
