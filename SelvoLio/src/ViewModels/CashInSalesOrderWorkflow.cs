/*
 * Cashes in an existing sales order in three stages: a cash-in security check, taking the order's
 * edit lock through the API, then the payment overlay. Each stage starts the next one only on
 * success, and refusals, errors or an unpaid overlay end in CancelStep. PosContext, filled while
 * taking the lock, carries the loaded order into the payment stage. The lock is released again if
 * the order proves empty or the payment is abandoned.
 */
using SelvoLio.Models;
using Brimera.Objects;
using Brimera.Objects.Pos;


namespace SelvoLio.ViewModels;

public class CashInSalesOrderWorkflow : BaseBusinessWorkFlow {
	public CashInSalesOrderWorkflow( Brimera.Objects.SalesOrder salesOrder, PosAppearanceConfig posAppearanceConfig, BaseBusinessPageViewModel pageViewModel ) : base( pageViewModel.ViewModelService ) {
		SalesOrder = salesOrder;
		PosAppearanceConfig = posAppearanceConfig;
		PageViewModel = pageViewModel;
	}

	protected override void Execute( Action<bool?> callback ) =>
		new CashInSecurityCheckWorkflow( SalesOrder, PageViewModel )
			.Run( result => {
				// Only an explicit true continues; false and null both cancel.
				if( result == true ) {
					FireAndForget.Forget( BeginEditStep( callback ), callback );
				} else {
					CancelStep( callback );
				}
			} );

	public Brimera.Objects.SalesOrder SalesOrder { get; init; }

	public PosAppearanceConfig PosAppearanceConfig { get; init; }

	public BaseBusinessPageViewModel PageViewModel { get; init; }

	public PosContext? PosContext { get; private set; }

	private async Task BeginEditStep( Action<bool?> callback ) {
		string editUser = ViewModelService.UserService.GetCurrentUserLogin();
		string editMachine = ViewModelService.PosMachineService.GetCurrentPosMachineName();
		// An order already marked as edited on another machine is refused before any lock request.
		// The names are compared with ordinal, case-sensitive equality.
		if( !string.IsNullOrEmpty( SalesOrder.EditPosMachineName ) && !string.Equals( SalesOrder.EditPosMachineName, editMachine ) ) {
			CancelStep( callback, $"Commande en cours d'édition sur {SalesOrder.EditPosMachineName}" );
			return;
		}
		try {
			await PosOrderViewModel.WaitEditReleasedAsync();
			var apiResult = await ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync( SalesOrder, EMergeMode.MergeAll, editUser, editMachine );
			if( !apiResult.IsSuccess || apiResult.Data == null ) {
				CancelStep( callback, apiResult.ErrorMessage ?? "Impossible de charger les détails de la commande." );
				return;
			}
			PosContext = new PosContext() {
				OpSalesOrder = ViewModelService.SalesOrderService.GetPendingOpSalesOrder( SalesOrder.SalesOrderId, EMergeMode.MergeAll )
			};
		} catch( Exception exception ) {
			CancelStep( callback, exception.Message );
			return;
		}
		var opSalesOrder = PosContext?.OpSalesOrder;
		// The order is released as empty only when every condition holds: subtotal zero, never
		// sent to preparation, not a customer account transaction, and no line left uncancelled.
		// For example, a zero-subtotal order whose single line is cancelled is released, while one
		// already sent to preparation goes on to payment.
		if( opSalesOrder != null && opSalesOrder.SalesOrder is { } salesOrderToCash && salesOrderToCash.SubTotal == 0
			&& salesOrderToCash.SendToPreparationDate == null && !salesOrderToCash.IsCustomerAccountTransaction
			&& !opSalesOrder.SalesOrderDetails.Values.Any( detail => !detail.IsCancelled ) ) {
			await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync( salesOrderToCash );
			CancelStep( callback, "LA COMMANDE EST VIDE" );
			return;
		}
		FireAndForget.Forget( PayStep( callback ), callback );
	}

	private async Task PayStep( Action<bool?> callback ) {
		// A missing order or total gives 0. PosContext is set at this point because BeginEditStep
		// assigns it before starting this step.
		decimal total = (PosContext?.OpSalesOrder?.SalesOrder?.TotalDue) ?? 0m;
		bool paid = await ViewModelService.ShowPosPaymentOverlayAsync(
			"ENCAISSEMENT", total, this.PosContext!, PosAppearanceConfig, true, null );
		if( paid ) {
			this.FinalStep( callback );
		} else {
			// Abandoning payment releases the edit lock taken in BeginEditStep before cancelling.
			if( PosContext?.OpSalesOrder?.SalesOrder is { } salesOrderToRelease ) {
				await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync( salesOrderToRelease );
			}
			CancelStep( callback );
		}
	}

}
