
/*
 * Checks whether one order line's quantity may be changed, step by step: stock-bound lines are
 * cancelled, a role security check must pass, and lines flagged as a special-offer set are refused
 * with a popup. Each step passes the same callback on through FireAndForget.Forget. Result is
 * rebuilt just before the last decision, so callers can read the order and line there even when
 * the change is refused.
 */
namespace SelvoLio.ViewModels;

public class ChangeQtySalesOrderDetailWorkflow : BaseBusinessWorkFlow {
	public ChangeQtySalesOrderDetailWorkflow( Brimera.Objects.SalesOrder salesOrder, Brimera.Objects.SalesOrderDetail salesOrderDetail, double qty, BaseBusinessPageViewModel pageViewModel ) : base( pageViewModel.ViewModelService ) {
		SalesOrderDetail = salesOrderDetail;
		SalesOrder = salesOrder;
		Qty = qty;
		PageViewModel = pageViewModel;
	}

	/// <summary>
	/// Stays an empty result until ExecuteActionsStep replaces it, so a run stopped earlier leaves
	/// SalesOrder and RootSalesOrderDetail unset.
	/// </summary>
	public Brimera.Objects.ChangeQtySalesOrderDetailResult Result { get; set; } = new Brimera.Objects.ChangeQtySalesOrderDetailResult();

	/// <summary>
	/// Checks stock binding, then role security, then whether the line can change.
	/// </summary>
	protected override void Execute( Action<bool?> callback ) {
		FireAndForget.Forget( CheckStockStep( callback ), callback );
	}


	async Task CheckStockStep( Action<bool?> callback ) {
		// A stock-bound line stops here and is cancelled.
		if( !SalesOrderDetail.IsStockBinding ) {
			FireAndForget.Forget( CheckStep( callback ), callback );
		} else {
			CancelStep( callback );
		}
	}

	async Task CheckStep( Action<bool?> callback ) {
		CheckSecurityByRoleStep( callback );
	}

	public void CheckSecurityByRoleStep( Action<bool?> callback ) {
		SecurityCheckWorkflow.ForChangeQty( PageViewModel, SalesOrder, SalesOrderDetail, Qty, IsCurrentUserAdmin )
			.Run( result => {
				if( result == true ) {
					FireAndForget.Forget( ExecuteActionsStep( callback ), callback );
				} else {
					// A refused or abandoned check hands its result, false or null, straight to
					// the caller without calling CancelStep.
					callback?.Invoke( result );
				}
			} );
	}

	async Task ExecuteActionsStep( Action<bool?> callback ) {
		var result = new Brimera.Objects.ChangeQtySalesOrderDetailResult();
		result.SalesOrder = SalesOrder;
		result.RootSalesOrderDetail = SalesOrderDetail;
		Result = result;

		// Lines in a special-offer set cannot be changed here; the user is sent to the till.
		if( SalesOrderDetail.HasSpecialOfferSetFlag ) {
			// The popup is not awaited, so the cancel follows at once.
			ViewModelService.ShowPopupAsync( "Fonction non-gérée, vous pouvez supprimer la formule promo à partir de la caisse", 2000, "#323232", "White" );
			CancelStep( callback );
		} else {
			FinalStep( callback );
		}
	}

	public Brimera.Objects.SalesOrderDetail SalesOrderDetail { get; init; }

	public Brimera.Objects.SalesOrder SalesOrder { get; init; }

	public double Qty { get; init; }

	public BaseBusinessPageViewModel PageViewModel { get; init; }
}
