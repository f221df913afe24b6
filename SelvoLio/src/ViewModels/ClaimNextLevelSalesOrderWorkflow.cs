/*
 * Takes an order's edit lock and finds the next level to request among its flattened detail lines.
 * It then runs SendSyncSalesOrderToServerWorkflow for that level and forwards its result. The edit
 * lock is released in a finally block whenever it was obtained, including after errors.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;

namespace SelvoLio.ViewModels;

public class ClaimNextLevelSalesOrderWorkflow : BaseBusinessWorkFlow {
	private readonly SalesOrder _SalesOrder;
	private readonly BaseBusinessPageViewModel _PageViewModel;

	public ClaimNextLevelSalesOrderWorkflow( SalesOrder salesOrder, BaseBusinessPageViewModel pageViewModel ) : base( pageViewModel.ViewModelService ) {
		_SalesOrder = salesOrder;
		_PageViewModel = pageViewModel;
	}

	protected override void Execute( Action<bool?> callback ) {
		// An invalid machine licence stops the workflow before any API call.
		if( !ViewModelService.PosMachineService.IsValid() ) {
			CancelStep( callback, "Licence invalide" );
			return;
		}
		FireAndForget.Forget( ClaimStepAsync( callback ), callback );
	}

	private async Task ClaimStepAsync( Action<bool?> callback ) {
		var editMachine = ViewModelService.PosMachineService.GetCurrentPosMachineName();
		if( !string.IsNullOrEmpty( _SalesOrder.EditPosMachineName ) && !string.Equals( _SalesOrder.EditPosMachineName, editMachine ) ) {
			CancelStep( callback, $"Commande en cours d'édition sur {_SalesOrder.EditPosMachineName}" );
			return;
		}
		OpSalesOrder? opSO = null;
		// Set only after BeginEdit succeeds, so finally releases only a lock this workflow
		// actually took.
		bool held = false;
		try {
			await PosOrderViewModel.WaitEditReleasedAsync();
			var result = await ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(
				_SalesOrder, EMergeMode.MergeAll, ViewModelService.UserService.GetCurrentUserLogin(), editMachine );
			if( !result.IsSuccess || result.Data == null ) {
				CancelStep( callback, result.ErrorMessage ?? "Impossible de charger les détails de la commande." );
				return;
			}
			held = true;
			opSO = ViewModelService.SalesOrderService.GetPendingOpSalesOrder( _SalesOrder.SalesOrderId, EMergeMode.MergeAll );
			if( opSO?.SalesOrder == null ) {
				CancelStep( callback, "Impossible de charger les détails de la commande." );
				return;
			}
			var lines = opSO.GetLinearSalesOrderDetails();
			var next = ViewModelService.SalesOrderDetailService.GetNextLevelToRequest( lines, true );
			// A null or non-positive level means there is nothing to claim.
			if( next is not int level || level <= 0 ) {
				CancelStep( callback, "Aucune suite à réclamer sur cette commande." );
				return;
			}

			// The completion source turns the callback-based inner workflow into an await. That
			// way the lock is released only after the inner workflow finishes, and its result
			// reaches this workflow's callback.
			var tcs = new TaskCompletionSource<bool?>();
			new SendSyncSalesOrderToServerWorkflow( opSO, opSO.MergeMode, true,
				null, level, false, null,
				_PageViewModel ).Run( result => tcs.TrySetResult( result ) );
			callback( await tcs.Task );
		} catch( Exception exception ) {
			CancelStep( callback, exception.Message );
		} finally {
			if( held ) {
				// Releases the lock on the loaded order, or on the original order when loading
				// returned nothing.
				await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync( opSO?.SalesOrder ?? _SalesOrder );
			}
		}
	}
}
