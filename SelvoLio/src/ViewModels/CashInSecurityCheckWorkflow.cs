

/*
 * Wraps the cash-in security check as a workflow of its own. Execute builds
 * SecurityCheckWorkflow.ForCashIn from the page and the order and passes the callback straight
 * through, so the caller gets its result unchanged.
 */
namespace SelvoLio.ViewModels;

public class CashInSecurityCheckWorkflow : BaseBusinessWorkFlow {
	public CashInSecurityCheckWorkflow( Brimera.Objects.SalesOrder salesOrder, BaseBusinessPageViewModel pageViewModel ) : base( pageViewModel.ViewModelService ) {
		SalesOrder = salesOrder;
		PageViewModel = pageViewModel;
	}

	protected override void Execute( Action<bool?> callback ) =>
		SecurityCheckWorkflow.ForCashIn( PageViewModel, SalesOrder )
			.Run( callback );

	public Brimera.Objects.SalesOrder SalesOrder { get; init; }

	public BaseBusinessPageViewModel PageViewModel { get; init; }

}
