/*
 * Handles three actions of the point-of-sale order screen: saving before leaving, editing a set
 * line, and starting payment. Leaving syncs product or detail-cart orders to the server through a
 * callback workflow, offers a cart restore when no successful sync happened, and then runs the
 * caller's leave step. The _IsLeaving flag blocks a second leave until the finally block clears
 * it. Set editing builds draft entries through ExistingFormulaEntries and opens a set session.
 * Cash-in runs guard checks, prepares customer-order deposits or computes offers, then picks a
 * settle, direct or overlay payment path before finishing.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services;
using SelvoLio.Resources.Languages;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System.ComponentModel.DataAnnotations;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
	/// <summary>
	/// Lazy iterator: yields one draft entry per eligible set line, skipping the line whose id
	/// equals exceptId, and does nothing until the caller enumerates it.
	/// </summary>
	private IEnumerable<PosSetDraftEntry> ExistingFormulaEntries(Guid? exceptId)
	{
		// Copies the values to a list so the loop walks a snapshot; a missing context or order
		// yields no entries.
		List<SalesOrderDetail> details = PosContext?.OpSalesOrder?.SalesOrderDetails.Values.ToList() ?? new List<SalesOrderDetail>();
		foreach (SalesOrderDetail detail in details)
		{
			if (detail.SalesOrderDetailId == exceptId)
			{
				continue;
			}
			// Child lines and cancelled lines are never offered as set entries.
			if (detail.ParentSalesOrderDetailId.HasValue || detail.IsCancelled)
			{
				continue;
			}
			// Cancellation counterparts, lines past preparation and return lines are also
			// excluded.
			if (detail.CancelledSalesOrderDetailId.HasValue || detail.Status != ESalesStatus.InPreparation || IsReturnLine(detail))
			{
				continue;
			}
			Product product = ViewModelService.ProductService.GetProduct(detail.ProductId);
			if (product == null || !product.IsSetRequired)
			{
				continue;
			}
			yield return ExistingFormulaEntry(detail, product);
		}
	}

	private async Task SaveAndLeaveAsync(Func<Task> leave)
	{
		// Guards against reentry, such as a double tap on the leave action.
		if (_IsLeaving)
		{
			return;
		}
		_IsLeaving = true;
		Stopwatch stopwatch = Stopwatch.StartNew();
		long syncMs = 0L;
		try
		{
			bool isEmptyProductOrder;
			// An empty product-mode cart counts as an empty order only when the guest count is
			// null or 0; with a guest count of 2 the order is still synced.
			if (OpSalesOrder?.MergeMode == EMergeMode.Product && CartDisplayItems.Count == 0)
			{
				int? guestCount = OpSalesOrder.SalesOrder?.GuestCount;
				isEmptyProductOrder = !(guestCount.HasValue && guestCount.GetValueOrDefault() != 0);
			}
			else
			{
				isEmptyProductOrder = false;
			}
			OpSalesOrder opSalesOrder = OpSalesOrder;
			CartRequestOrigin cartRequest = CartRequestOf(opSalesOrder);
			bool synced = false;
			if (opSalesOrder != null && !isEmptyProductOrder && (opSalesOrder.MergeMode == EMergeMode.Product || opSalesOrder.MergeMode == EMergeMode.DetailCart) && ViewModelService.PosMachineService.IsValid())
			{
				BusyMessage = AppRes.Processing;
				IsBusy = true;
				// Yields so the busy overlay can render before the sync starts.
				await Task.Yield();
				// Bridges the callback-based workflow to await; a null result counts as not
				// synced.
				TaskCompletionSource<bool?> sync = new TaskCompletionSource<bool?>();
				SyncSalesOrderToServerWorkflow workflow = new SyncSalesOrderToServerWorkflow(opSalesOrder, false, this, true, null)
				{
					QueueOnFailure = true
				};
				workflow.Run(result => sync.TrySetResult(result));
				synced = (await sync.Task).GetValueOrDefault();
				syncMs = stopwatch.ElapsedMilliseconds;
				// The edit is released only when the workflow did not queue the order for a later
				// retry.
				if (!workflow.Queued)
				{
					S_EditRelease = ReleaseEditAsync(opSalesOrder.SalesOrder);
				}
			}
			// The restore is proposed whenever sync did not report success, including when no sync
			// was attempted.
			if (cartRequest != null && !synced)
			{
				await ProposeCartRestoreAsync(cartRequest);
			}
			await leave();
			// Leave time is the total minus the sync time.
			ViewModelService.Logger.LogInformation("[Retour] enregistrement {SyncMs} ms, écran suivant {LeaveMs} ms, total {TotalMs} ms", syncMs, stopwatch.ElapsedMilliseconds - syncMs, stopwatch.ElapsedMilliseconds);
		}
		finally
		{
			// Runs even if leave throws, so the screen never stays busy or locked.
			IsBusy = false;
			_IsLeaving = false;
		}
	}

	/// <summary>
	/// Returns false for lines this path does not handle, so the caller can fall back; true means
	/// handled, even when the edit was refused.
	/// </summary>
	private async Task<bool> EditSetLineAsync(PosSalesOrderDetailModel model)
	{
		SalesOrderDetail detail = model.SalesOrderDetail;
		if (PosContext?.OpSalesOrder == null || !(detail.HasSetFlag || detail.HasSPSetFlag))
		{
			return false;
		}
		Product product = ViewModelService.ProductService.GetProduct(detail.ProductId);
		if (product == null || !product.IsSetRequired)
		{
			return false;
		}
		if (!await CheckReturnLineEditableAsync(detail))
		{
			return true;
		}
		// A shared set in preparation reopens the session with this line first, followed by the
		// order's other eligible set lines.
		if (detail.Status == ESalesStatus.InPreparation && !PosSaleSettings.IsSetIndividual(ViewModelService, product))
		{
			List<PosSetDraftEntry> list = new List<PosSetDraftEntry>();
			list.Add(ExistingFormulaEntry(detail, product));
			list.AddRange(ExistingFormulaEntries(detail.SalesOrderDetailId));
			List<PosSetDraftEntry> dentries = new List<PosSetDraftEntry>(list);
			Action<PosSetSessionViewModel> action = delegate(PosSetSessionViewModel _)
			{
			};
			await ShowSetSessionAsync(dentries, action);
			return true;
		}
		// Otherwise a new blank set of quantity 1 is added only if stock allows; without stock
		// nothing opens, yet the method still returns true.
		if (await PosSetSessionViewModel.HasStockAsync(ViewModelService, PosContext, PosAppearanceConfig, product, 1d))
		{
			List<PosSetDraftEntry> list2 = new List<PosSetDraftEntry>();
			list2.Add(NewFormulaEntry(product, BlankFormulaInfo(product), 1d, null));
			list2.AddRange(ExistingFormulaEntries(null));
			List<PosSetDraftEntry> dentries2 = new List<PosSetDraftEntry>(list2);
			await ShowSetSessionAsync(dentries2, null);
		}
		return true;
	}

	private async Task CashInAsync((string paymentCode, decimal? amount)? direct)
	{
		// The scanned code is consumed before any early return, so a later cash-in never reuses
		// it.
		string scannedPaymentCode = _ScannedPaymentCode;
		_ScannedPaymentCode = null;
		if (CartItems.Count <= 0)
		{
			await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "INFORMATION", "LA COMMANDE EST VIDE", null, "OK", null, PosAppearanceConfig.General.Palette, 0, true);
			return;
		}
		if (!await SecurityCheckWorkflow.ForCashIn(this, OpSalesOrder?.SalesOrder).RunAsync())
		{
			return;
		}
		if (await RefuseMixedOffSalesForProfessionalAsync())
		{
			return;
		}
		PrepareOrderPaymentResult prepared = null;
		OpSalesOrder opSalesOrder = OpSalesOrder;
		// Customer orders go through deposit preparation; a null result aborts the payment.
		if (opSalesOrder?.SalesOrder != null && opSalesOrder.SalesOrder.DocumentType == "Commande client")
		{
			prepared = await PrepareCustomerOrderPaymentAsync(opSalesOrder);
			if (prepared == null)
			{
				return;
			}
		}
		else
		{
			await ComputeOffersBeforePaymentAsync();
		}
		decimal totalDue = PosContext?.OpSalesOrder?.SalesOrder?.TotalDue ?? 0m;
		bool isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
		string title = isFrench ? "ENCAISSEMENT" : "PAYMENT";
		bool paid;
		// When deposits net to zero, the order is settled after confirmation, with no payment
		// taken.
		if (prepared != null && prepared.Net == 0m)
		{
			bool? confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, isFrench ? "Acomptes égaux au total : solder la commande" : "Deposits equal the total: settle the order", null, isFrench ? "Solder" : "Settle", isFrench ? "Annuler" : "Cancel", PosAppearanceConfig?.General?.Palette, 0, true);
			if (!confirmed.GetValueOrDefault())
			{
				return;
			}
			paid = await SettleZeroDueAsync(title, totalDue, prepared.OnAccountAllowed);
		}
		else if (direct.HasValue)
		{
			(string paymentCode, decimal? amount) value = direct.GetValueOrDefault();
			// Without a preparation result, on-account payment defaults to allowed.
			paid = await DirectPaymentAsync(title, totalDue, value.paymentCode, value.amount, prepared?.OnAccountAllowed ?? true);
		}
		else
		{
			paid = await ViewModelService.ShowPosPaymentOverlayAsync(title, totalDue, PosContext, PosAppearanceConfig, prepared?.OnAccountAllowed ?? true, scannedPaymentCode);
		}
		await FinishAfterCashInAsync(paid);
	}
}
