/*
 * Handles the cart-line commands of the order screen: adding and removing courses (levels), moving
 * lines between courses, claiming lines or courses to preparation, marking lines served, moving a
 * lemonade counter ticket to a table, and deleting, offering or discounting lines. Each command
 * reads the current order from PosContext and returns quietly when there is none. It then checks
 * its rules, calls a service or a server workflow, and finally calls RefreshSalesOrderDetailModels
 * so that CartItems and CartDisplayItems match the changed order before any selection is made from
 * them. Workflows that report through a callback are awaited through a TaskCompletionSource.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Brimera.Blazor;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Models;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.VisualBasic;
using System.Collections.Generic;

namespace SelvoLio.ViewModels
{
    public partial class PosOrderViewModel : BasePosPageViewModel
    {
		/// <summary>
		/// Works in two modes. With semantic levels the order is not changed: only the entry level
		/// for new items moves to the next course, and the first cart line already on that course
		/// is selected. Otherwise a level is inserted after an anchor line and becomes the order's
		/// offset level. For example, an anchor on level 1 gives OffsetLevel 2, and the level-2
		/// header row is selected.
		/// </summary>
		[RelayCommand]
        private void AddLevel()
        {
            OpSalesOrder? order = PosContext?.OpSalesOrder;
            if (order != null && IsSemanticLevels)
            {
				// A null result means EntryLevel is already the last course, so only a toast is
				// shown.
				int? nextLevel = SemanticLevelRules.NextEntryLevel(EntryLevel);
                if (nextLevel == null)
                {
					// No entry level left after the current one.
					FireAndForget.Forget(ViewModelService.ShowToastAsync(Tr("DERNIÈRE SUITE", "LAST COURSE"), 2000, "#323232", "White"), nameof(AddLevel));
					return;
                }
                int next = nextLevel.Value;
                // The pair ties the entry level to this order's id. The refresh comes next so that
                // CartDisplayItems shows the new course before the selection is searched.
                _SemanticEntry = (order.SalesOrder.SalesOrderId, next);
                RefreshSalesOrderDetailModels();
                // If no line sits on that course yet, FirstOrDefault gives null and the selection
                // is cleared.
                SelectedCartItem = CartDisplayItems.FirstOrDefault(item => item.PosSalesOrderDetail?.SalesOrderDetail?.Level == next);
                return;
            }
            SalesOrderDetail? anchor = (order == null) ? null : GetAddLevelAnchor(order);
            if (order == null || anchor == null)
                return;
            // The anchor's level is read before the service call, so the new offset is always one
            // past the level the anchor had when it was chosen.
            int target = anchor.Level;
            ViewModelService.SalesOrderDetailService.AddLevel(order, anchor);
            order.SalesOrder.OffsetLevel = target + 1;
            RefreshSalesOrderDetailModels();
            // This matches the level header rows (PosSalesOrderDetailLevel), not the detail rows,
            // so the new course header becomes the selection.
            SelectedCartItem = CartDisplayItems.FirstOrDefault(item => item.PosSalesOrderDetailLevel?.Level == order.SalesOrder.OffsetLevel);
        }

        // The level is added after the selected line, or after the nearest
        // line above it. Without a selection it follows the last line
        // created on the current level, else the last line created.
        private SalesOrderDetail? GetAddLevelAnchor(OpSalesOrder opSalesOrder)
        {
            // A selected item that is no longer in CartDisplayItems gives -1 from IndexOf and is
            // treated as no selection.
            int anchorIndex = (SelectedCartItem != null) ? CartDisplayItems.IndexOf(SelectedCartItem) : -1;
            if (anchorIndex >= 0)
            {
                // Walks upward starting at the selected row itself and skips header rows, which
                // carry no detail. For example, with a header selected at index 3 and a line at
                // index 2, the line at index 2 is the anchor. If nothing above holds a detail, the
                // result is null and AddLevel does nothing.
                for (int i = anchorIndex; i >= 0; i--)
                {
                    SalesOrderDetail? detail = CartDisplayItems[i].PosSalesOrderDetail?.SalesOrderDetail;
                    if (detail != null)
                        return detail;
                }
                return null;
            }
            PosSalesOrderDetailModel? lastOfLevel = CartItems
                .Where(m => m.SalesOrderDetail.Level == opSalesOrder.SalesOrder.OffsetLevel)
                .OrderByDescending(m => m.SalesOrderDetail.CreateDate)
                .FirstOrDefault();
            // Falls back to the newest line of the whole cart when the current offset level holds
            // no line. An empty cart gives null.
            PosSalesOrderDetailModel? last = lastOfLevel ?? CartItems
                .OrderByDescending(m => m.SalesOrderDetail.CreateDate)
                .FirstOrDefault();
            return last?.SalesOrderDetail;
        }

        /// <summary>
        /// Runs the send-and-sync workflow for the given level and waits for its callback. The cart
        /// is refreshed whatever result the workflow reports.
        /// </summary>
        [RelayCommand]
        private async Task ClaimLevel(int level)
        {
            OpSalesOrder? args = PosContext?.OpSalesOrder;
            if (args == null)
                return;
            var tcs = new TaskCompletionSource<bool?>();
            var flow = new SendSyncSalesOrderToServerWorkflow(
                args, args.MergeMode, true, null,
                level, false, null, this);
            // TrySetResult keeps a repeated callback from throwing once the task is already
            // completed.
            flow.Run(result => tcs.TrySetResult(result));
            await tcs.Task;
            RefreshSalesOrderDetailModels();
        }

        /// <summary>
        /// Serving is offered only when the host has the customer button and a line is given.
        /// </summary>
        public bool CanServeLine(PosSalesOrderDetailModel line)
        {
            return SelvoLio.Views.PosHost.AppHost.HasCustomerButton && (line != null);
        }

        /// <summary>
        /// The steps run in a fixed order: register reachability, then a save on the register when
        /// the line is still to process, then the server edit, then the refresh. Any failing step
        /// ends the command before the refresh.
        /// </summary>
        [RelayCommand]
        private async Task ServeLine(PosSalesOrderDetailModel line)
        {
            SalesOrderDetail? detail = line?.SalesOrderDetail;
            OpSalesOrder? order;
            if (detail == null || (order = PosContext?.OpSalesOrder) == null)
                return;
            string title = BusinessContext.Current!.CurrentLanguage == EAppLanguage.French ? "SERVI" : "SERVED";
            // A true result stops the command, so no server call is made for that line.
            if (await RegisterUnreachableAsync(detail, title))
                return;
            // A line still to process is saved on the register before
            // the server flags it served.
            if ((detail.Status == ESalesStatus.ToProcess) && !await SaveOrderOnRegisterAsync(title, order))
                return;
            // RunServerLineEditAsync receives the already started server task together with the
            // title. A false result skips the refresh.
            if (!await RunServerLineEditAsync(
                    title,
                    ViewModelService.SalesOrderDetailService.SetShippedOnServerAsync(detail, order)))
                return;
            RefreshSalesOrderDetailModels();
        }

        // A first-level line that can be sent alone and is not sent yet
        // can be claimed to the preparation on its own. Lemonade orders,
        // set elements and return lines are out.
        public bool CanClaimLine(PosSalesOrderDetailModel line)
        {
            // These are the same conditions that ClaimLine re-checks with a message each.
            // SendStatus below 1 counts as not sent yet.
            SalesOrderDetail detail = line.SalesOrderDetail;
            if (!SelvoLio.Views.PosHost.AppHost.HasPreparation || line.IsSetDetailElement || IsReturnLine(detail))
                return false;
            SalesOrder? order = PosContext?.OpSalesOrder?.SalesOrder;
            return order != null
                && order.SalesTypeName != "LIM"
                && detail.Level == 0
                && detail.CanSendAloneToPreparation
                && (detail.SendStatus < 1);
        }

        /// <summary>
        /// Re-checks the claim rules with a message for each refusal and may split the line so that
        /// only part of its quantity is claimed. The chosen line alone is then sent through the
        /// sync workflow.
        /// </summary>
        [RelayCommand]
        private async Task ClaimLine(PosSalesOrderDetailModel line)
        {
            OpSalesOrder? opSalesOrder = PosContext?.OpSalesOrder;
            if (opSalesOrder == null || line == null)
                return;
            SalesOrderDetail detail = line.SalesOrderDetail;
            bool french = BusinessContext.Current!.CurrentLanguage == EAppLanguage.French;
            string title = french ? "RÉCLAMER" : "CLAIM";
            if (await RegisterUnreachableAsync(detail, title))
                return;
            // The first failing rule wins, checked in the same order as in CanClaimLine.
            string? refusal = null;
            if (opSalesOrder.SalesOrder.SalesTypeName == "LIM")
                refusal = french ? "Impossible sur commande limonade" : "Not possible on a lemonade order";
            else if (detail.Level > 0)
                refusal = french ? "Un élément « à suivre » ne peut pas être réclamé" : "A following-course item cannot be claimed";
            else if (!detail.CanSendAloneToPreparation)
                refusal = french ? "Un sous-élément ne peut pas être réclamé seul" : "A sub-item cannot be claimed alone";
            else if (detail.SendStatus >= 1)
                refusal = french ? "Cette ligne est déjà envoyée" : "This line has already been sent";
            if (refusal != null)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, refusal);
                return;
            }
            // The quantity is asked only when more than one unit is on the line; otherwise the
            // whole line is claimed.
            if (detail.Qty > 1)
            {
                Product? product = ViewModelService.ProductService.GetProduct(detail.ProductId);
                // Decimal entry is allowed for products read from the scale or for a fractional
                // quantity. For example, 2.5 differs from Math.Floor(2.5) = 2, so decimals are
                // allowed.
                bool decimalQuantity = (product?.IsReadBalanceRequired ?? false) || (detail.Qty != Math.Floor(detail.Qty));
                // The prompt is prefilled with the full line quantity, formatted with the
                // invariant culture.
                double? quantity = await ViewModelService.AskNumberAsync(
                    title,
                    french ? "ENTRER QUANTITE A RECLAMER" : "ENTER QUANTITY TO CLAIM",
                    detail.Qty.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    decimalQuantity, false);
                // A null value means the prompt was cancelled, so nothing is claimed.
                if (quantity == null)
                    return;
                // This rejects NaN, infinities, zero and negative entries.
                if (!double.IsFinite(quantity.Value) || (quantity.Value <= 0))
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
                        french ? "Saisir une quantité positive." : "Enter a positive quantity.");
                    return;
                }
                // The entry is clamped to the line quantity. Entering 5 on a line of 3 claims the
                // whole line without a split.
                double qty = Math.Min(quantity.Value, detail.Qty);
                // For example, entering 1 on a line of 3 splits it into a detached line of 1,
                // which is claimed, and a line of 2, which stays.
                if (qty < detail.Qty)
                {
                    // Detach the part before claiming it; the detached
                    // line then carries exactly the claimed quantity.
                    if ((detail.Status == ESalesStatus.ToProcess) && !await SaveOrderOnRegisterAsync(title, opSalesOrder))
                        return;
                    (string? Error, Guid ClaimGroupId) split = await ViewModelService.SalesOrderDetailService
                        .SplitInTwoOnServerAsync(qty, detail, opSalesOrder);
                    if (split.Error != null)
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title, split.Error);
                        return;
                    }
                    // The returned id is looked up among the order's linear details, so the split
                    // must already show in the local order once the call returns.
                    var newLine = opSalesOrder.GetLinearSalesOrderDetails()
                        .FirstOrDefault(item => item.SalesOrderDetailId == split.ClaimGroupId);
                    if (newLine == null)
                    {
                        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
                            french ? "La ligne détachée est introuvable." : "The split line could not be found.");
                        // The cart is refreshed even here, because the split has already changed
                        // the order.
                        RefreshSalesOrderDetailModels();
                        return;
                    }
                    detail = newLine; // claim the detached part; the other stays put
                }
            }
            // The one-element list limits the sync to the claimed line, or to its detached part
            // after a split.
            var tcs = new TaskCompletionSource<bool?>();
            var flow = new SyncSalesOrderToServerWorkflow(
                opSalesOrder, true, this, true,
                new List<SalesOrderDetail> { detail });
            flow.Run(result => tcs.TrySetResult(result));
            await tcs.Task;
            RefreshSalesOrderDetailModels();
        }

        /// <summary>
        /// Level 0 is ignored, and with semantic levels removal is refused by a toast. Otherwise
        /// removal happens only after the user confirms, and the dialog tells the user the items
        /// join the previous level.
        /// </summary>
        [RelayCommand]
        private async Task RemoveLevel(int level)
        {
            OpSalesOrder? opSalesOrder = PosContext?.OpSalesOrder;
            if (opSalesOrder == null || level <= 0)
                return; // level 0 (COURS 1) is never removed
            if (IsSemanticLevels)
            {
                await ViewModelService.ShowToastAsync(Tr("UNE SUITE NE SE RETIRE PAS : NIVEAU +1 OU -1 DÉPLACE SES ARTICLES", "A COURSE CANNOT BE REMOVED: MOVE ITS ITEMS UP OR DOWN"), 3000, "#323232", "White");
                return;
            }
            var tcsConfirm = new TaskCompletionSource<bool?>();
            await ViewModelService.ShowConfirmDialog("Confirmation",
                $"Supprimer {SalesOrderDetailLevel.GetLevelDisplayName(level, true)} ? Les articles rejoindront le niveau précédent.", null,
                "Non", "Oui",
                result => tcsConfirm.TrySetResult(result));
            bool? confirmed = await tcsConfirm.Task;
            // Only an explicit true proceeds; false or a null answer both cancel.
            if (confirmed != true)
                return;
            ViewModelService.SalesOrderDetailService.RemoveLevel(opSalesOrder, level);
            RefreshSalesOrderDetailModels();
        }

        /// <summary> True when the cart line can change course by gesture: a
        /// course table with the gestures enabled and a plain line
        /// (set elements, returns and SP sets keep their course). </summary>
        public bool CanMoveLevel(PosSalesOrderDetailModel line)
        {
            // Without the table gestures option no line can move, whatever the order.
            if (!SelvoLio.Views.PosHost.AppHost.HasTableGestures)
                return false;
            SalesOrder? salesOrder = PosContext?.OpSalesOrder?.SalesOrder;
            return (salesOrder != null)
                && salesOrder.IsLevelSales
                && !line.IsSetDetailElement
                && !IsReturnLine(line.SalesOrderDetail)
                && !line.SalesOrderDetail.HasSPSetFlag;
        }

        /// <summary> One course earlier. </summary>
        [RelayCommand ]
        private Task MoveToPreviousLevel(PosSalesOrderDetailModel line) => MoveLineLevelAsync(line, -1);

        /// <summary> One course later. </summary>
        [RelayCommand]
        private Task MoveToNextLevel(PosSalesOrderDetailModel line) => MoveLineLevelAsync(line, +1);

        /// <summary>
        /// The step is -1 for the previous course and +1 for the next. Lines on an SP set, or with
        /// one unit or less, move whole. Otherwise the user picks a quantity: for example, 2 out of
        /// 4 moves two units. A null, non-positive or over-large entry silently cancels the move.
        /// </summary>
        private async Task MoveLineLevelAsync(PosSalesOrderDetailModel line, int step)
        {
            bool french = BusinessContext.Current!.CurrentLanguage == EAppLanguage.French;
            string title = french ? "Changer de niveau" : "Change level";
            OpSalesOrder? order = PosContext?.OpSalesOrder;
            // Editing rights are checked last, so the check only runs on a course order with a
            // line given.
            if (order == null || line == null
                || !order.SalesOrder.IsLevelSales
                || !await CanEditOrderAsync(order, title))
                return;
            SalesOrderDetail detail = line.SalesOrderDetail;
            double qty = detail.Qty;
            if (detail.Qty > 1 && !detail.HasSPSetFlag)
            {
                double? entered = await ViewModelService.AskNumberAsync(
                    step < 0 ? (french ? "ENTRER QUANTITE A MONTER" : "ENTER QUANTITY TO MOVE UP")
                             : (french ? "ENTRER QUANTITE A DESCENDRE" : "ENTER QUANTITY TO MOVE DOWN"),
                    null, detail.Qty.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    withDecimalChar: true);
                if (entered == null || entered.Value <= 0 || entered.Value > detail.Qty)
                    return;
                qty = entered.Value;
            }
            try
            {
                // A failure from the service is reported by its exception message, and the cart is
                // then left unrefreshed.
                await ViewModelService.SalesOrderDetailService.MoveLevelAsync(order, detail, qty, step);
            }
            catch (Exception ex)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, ex.Message);
                return;
            }
            RefreshSalesOrderDetailModels();
        }

		// ----------------------------------- Limonade comptoir → table
		private static string LimToTableTitle => Tr("LIMONADE VERS TABLE", "COUNTER TO TABLE");

		// Moves a lemonade counter ticket to a table: its sale is copied
		// onto the chosen table, then the counter ticket is cancelled by
		// a final negative ticket.
		public async Task<string> LimToTableAsync(SalesOrder order)
		{
			// Returns a status text for the caller in every outcome. The checks run first: local
			// rules, security, the server's cancellation plan, the table choice and the
			// confirmation. Only then does anything change: first the copy onto the table, then
			// the negative ticket, and if that fails, the copy is undone.
			string abandoned = Tr("Transfert abandonné", "Transfer abandoned");
			// A null refusal means the local rules allow the transfer.
			string? refusal = LimToTableRules.GetRefusal(order);
			if (refusal != null)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, LimToTableTitle, refusal);
				return Tr("⚠ Transfert refusé", "⚠ Transfer refused");
			}
			FunctionSecurityOptions security = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
			// The requirement pairs the change-to-table role with the cancel-order lock, because
			// the counter ticket ends up cancelled.
			if (!await new SecurityCheckWorkflow(
					this, LimToTableTitle, order,
					[new SecurityRequirement(ESalesTypeRoleFlag1.CanChangeToTable, FunctionSecurityLock.CancelSalesOrder(security), true)],
					IsAdmin, false, null, null, true).RunAsync())
				return abandoned;
			// The server refusals are read beforehand.
			ApiResult<CancellationPlan> plan = await ViewModelService.SalesOrderService.GetCancellationPlanAsync(
				new CancellationPlanRequest { SalesOrderId = order.SalesOrderId });
			// A failed call or missing data stops the transfer before any change is made.
			if (!plan.IsSuccess || plan.Data == null)
				return Tr("⚠ Plan d'annulation indisponible", "⚠ Cancellation plan unavailable");
			if (plan.Data.Refusal != null)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, LimToTableTitle, plan.Data.Refusal);
				return Tr("⚠ Transfert refusé", "⚠ Transfer refused");
			}
			// Tables are offered sorted by name, ignoring case.
			var tables = ViewModelService.SalesLocationItemService.GetSalesLocationItems().OrderBy(item => item.Name, StringComparer.OrdinalIgnoreCase).ToList();
			if (tables.Count == 0)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, LimToTableTitle, Tr("Aucune table dans le plan de salle.", "No table in the floor plan."));
				return abandoned;
			}
			ChoiceItem? picked = await ViewModelService.AskChoiceAsync(
				$"{LimToTableTitle} : {Tr("CHOISIR LA TABLE", "CHOOSE THE TABLE")}", Tr($"Ticket {order.ReceiptNumber} : {SystemConfig.FormatAmount(order.TotalDue)}", $"Ticket {order.ReceiptNumber}: {SystemConfig.FormatAmount(order.TotalDue)}"),
				null,
				new List<ChoiceItem>(tables.Select(table => new ChoiceItem { Name = table.Name, Value = table.SalesLocationItemId.ToString() })));
			// Each choice carries its table id as text. No choice, or a value that does not parse,
			// abandons the transfer.
			if ((picked == null) || !Guid.TryParse(picked.Value, out Guid tableId))
				return abandoned;
			// First cannot fail here, because the parsed id came from this same list.
			string tableName = tables.First(table => table.SalesLocationItemId == tableId).Name;
			bool? confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
				MessageBoxType.Warning, LimToTableTitle, Tr($"Le ticket {order.ReceiptNumber} sera annulé par un ticket négatif, numéroté et définitif, et sa vente repart sur la table {tableName}.", $"Ticket {order.ReceiptNumber} will be cancelled by a numbered, final negative ticket, and its sale restarts on table {tableName}."),
				null, Tr("TRANSFÉRER", "TRANSFER"), Tr("ANNULER", "CANCEL"));
			if (confirmed != true)
				return abandoned;
			// A missing login or machine name is sent as an empty string.
			string userLogin = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;
			string machineName = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
			// The copy first: the counter ticket stays numbered and
			// untouched until the table order is standing.
			var transfer = await ViewModelService.SalesOrderService.TransferLimToTableAsync(
				new LimToTableRequest
				{
					SalesOrderId = order.SalesOrderId, SalesLocationItemId = tableId,
					UserLogin = userLogin, PosMachineName = machineName
				});
			// Nothing has changed yet at this point, so the counter ticket is untouched.
			if (!transfer.IsSuccess || transfer.Data == null)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(
					MessageBoxType.Error, LimToTableTitle, transfer.ErrorMessage ?? Tr("Transfert refusé par la caisse.", "Transfer refused by the till."));
				return Tr("⚠ Transfert refusé", "⚠ Transfer refused");
			}
			SalesOrder copy = transfer.Data;
			// Refund is false: the negative ticket cancels the sale, which now lives on the table
			// order.
			var cancel = await ViewModelService.SalesOrderService.CreateNegativeSalesOrderAsync(
				new CreateNegativeSalesOrderRequest
				{
					SalesOrderId = order.SalesOrderId,
					Reason = PreparedMessage.TransferLimToSPReason,
					Refund = false,
					UserLogin = userLogin, PosMachineName = machineName
				});
			// Success needs the negative order itself in the response, not just a successful call.
			if (cancel.IsSuccess && (cancel.Data != null) && (cancel.Data.NegativeSalesOrder != null))
				return Tr($"Ticket {order.ReceiptNumber} annulé (ticket négatif {cancel.Data.NegativeSalesOrder.ReceiptNumber}), commande {copy.DisplayName} créée sur la table {tableName}", $"Ticket {order.ReceiptNumber} cancelled (negative ticket {cancel.Data.NegativeSalesOrder.ReceiptNumber}), order {copy.DisplayName} created on table {tableName}");
			// The negative ticket failed: the order created on the table
			// is cancelled, so the counter ticket stays unchanged.
			string detail = cancel.Data?.ErrorMessage ?? cancel.ErrorMessage ?? Tr("Annulation refusée par la caisse.", "Cancellation refused by the till.");
		// The error text prefers the cancel response's own message, then the call error, then a
		// default. The table copy is then cancelled, so only one live sale is left.
		var undo = await ViewModelService.SalesOrderService.CancelSalesOrderAsync(
			new CancelSalesOrderRequest
			{
				SalesOrderId = copy.SalesOrderId, Reason = PreparedMessage.TransferLimToTableUndoReason,
				UserLogin = userLogin, PosMachineName = machineName
			});
		// The message tells whether the undo worked; if it did not, the table order is left for
		// manual deletion.
		await ViewModelService.ShowMessageBoxOverlayAsync(
			MessageBoxType.Error, LimToTableTitle,
			undo.IsSuccess
				? Tr($"{detail}\nLa commande créée sur la table {tableName} a été annulée : le ticket de comptoir est inchangé.", $"{detail}\nThe order created on table {tableName} was cancelled: the counter ticket is unchanged.")
				: Tr($"{detail}\nATTENTION : la commande créée sur la table {tableName} n'a pas pu être annulée, à supprimer à la main.", $"{detail}\nWARNING: the order created on table {tableName} could not be cancelled, delete it by hand."));
			return Tr("⚠ Transfert non abouti", "⚠ Transfer failed");
		}

        // A return line is marked by the return prefix on the line's
        // free-text information.
		public static bool IsReturnLine(SalesOrderDetail detail)
			=> detail.AdditionalInfo?.StartsWith(ReturnInfoPrefix, StringComparison.Ordinal) == true;

        // A return line is not edited: it is removed and the return
        // is made again with a reason.
        private async Task<bool> CheckReturnLineEditableAsync(SalesOrderDetail detail)
        {
            // Lines that are not returns are editable here, and no message is shown for them.
            if (!IsReturnLine(detail))
                return true;
            bool french = BusinessContext.Current!.CurrentLanguage == EAppLanguage.French;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info,
                french ? "Retour produit" : "Product return",
                french
                    ? "Pour changer un retour, supprimer sa ligne puis refaire l'action Retour avec un motif."
                    : "To change a return, remove its line and create another return with a reason.");
            return false;
        }

        /// <summary>
        /// The checks run in order: permission, then the promo-set ungroup handling, then the
        /// quantity-change rules with a target of 0, since a deletion counts as a change to zero.
        /// Each check can end the command.
        /// </summary>
        [RelayCommand]
        private async Task Delete(PosSalesOrderDetailModel model)
        {
            if (model == null || PosContext?.OpSalesOrder == null)
                return;
            if (!IsUserCanOrder)
            {
                await SecurityCheckWorkflow.ShowAccessDeniedAsync(ViewModelService, PosAppearanceConfig?.General?.Palette);
                return;
            }
            // A true result means the line was dealt with by ungrouping its promo set, so the
            // plain delete is skipped.
            if (await HandledByPromoSetUngroupAsync(model.SalesOrderDetail))
                return;
            if (!await CheckChangeQtyAllowedAsync(model.SalesOrderDetail, 0))
                return;
            await DeleteInternalAsync(model);
        }

        /// <summary>
        /// Free and RemoveFree share SetLineFreeAsync and differ only by the flag.
        /// </summary>
        [RelayCommand]
        private Task Free(PosSalesOrderDetailModel model)
            => SetLineFreeAsync(model, true);

        [RelayCommand]
        private Task RemoveFree(PosSalesOrderDetailModel model)
            => SetLineFreeAsync(model, false);

        /// <summary>
        /// Returns true when the line is refused. Zero as well as negative quantities are refused;
        /// only a positive quantity passes.
        /// </summary>
        private bool RefuseLineForFree(SalesOrderDetail detail)
        {
            if (detail.Qty > 0)
                return false;
            // The popup is not awaited, so the refusal returns at once.
            ViewModelService.ShowPopupAsync(BusinessContext.Current!.CurrentLanguage == EAppLanguage.French ?
                "IMPOSSIBLE D'OFFRIR SUR QUANTITE NEGATIVE" : "CANNOT MAKE A NEGATIVE QUANTITY COMPLIMENTARY",
                2000, "#323232", "White");
            return true;
        }

        // A line with a non-positive quantity or a weighed line cannot be
        // discounted; otherwise the shared discount rule decides.
        private bool RefuseLineForDiscount(SalesOrderDetail detail)
        {
            // The refusals are taken in order: a non-positive quantity first, then a weighed line,
            // then the shared discount rule, called with 0 as its last argument.
            bool french = BusinessContext.Current!.CurrentLanguage == EAppLanguage.French;
            string? refusal = detail.Qty <= 0
                ? (french ? "IMPOSSIBLE DE FAIRE UNE REMISE SUR QUANTITE NEGATIVE" : "CANNOT DISCOUNT A NEGATIVE QUANTITY")
                : detail.IsQtyFromScale
                    ? (french ? "IMPOSSIBLE DE REMISER UN PRODUIT PESÉ" : "CANNOT DISCOUNT A WEIGHED PRODUCT")
                    : SalesOrderDetailRules.DiscountRefusal(detail.UnitPrice, detail.IsFree, detail.SubTotal, 0);
            if (refusal == null)
                return false;
            // The popup is not awaited, and true tells the caller to stop the discount.
            ViewModelService.ShowPopupAsync(refusal, 2000, "#323232", "White");
            return true;
        }
    }
}
