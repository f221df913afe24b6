/*
 * Posts a cashed-in order to the server as a mobile object that closes it, then merges the
 * server's reply back into the local OpSalesOrder. The constructor fixes every request flag once.
 * Execute rejects quotations and then starts PostStepAsync, which handles a full or a minimal
 * reply. On errors it may open a cash fund once, retry once or postpone the sale into local
 * stores. Callers read the outcome afterwards from LastExecutionResult, BusinessRefusal,
 * SyncFailed and the receipt text item lists.
 */
using SelvoLio.BusinessServices;
using SelvoLio.Services;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;

namespace SelvoLio.ViewModels;

public class CashInSyncSalesOrderToServerWorkflow : BaseBusinessWorkFlow {
	/// <summary>
	/// Feature name checked against the system config version before minimal-result mode is turned
	/// on in the constructor.
	/// </summary>
	public const string MinimalSaleFeature = "minimal-sale";

	private BaseBusinessPageViewModel _PageViewModel;
	/// <summary>
	/// Makes the cash fund workflow run at most once per instance. A second error starting with 412
	/// goes to the refusal path instead.
	/// </summary>
	private bool _CashFundAsked;

	public CashInSyncSalesOrderToServerWorkflow( OpSalesOrder opSalesOrder, EMergeMode mergeMode,
		bool? printReceipt, bool? printCBTransaction, string? sharedPrinterId,
		BaseBusinessPageViewModel pageViewModel, bool useDirectSync, bool printProofIfClosed = false, int? proofQty = null, string? proofName = null,
		bool useReceiptDestination = false, bool withStandardReceipt = false ) : base( pageViewModel.ViewModelService ) {
		OpSalesOrder = opSalesOrder;
		_PageViewModel = pageViewModel;
		MergeMode = mergeMode;
		PrintReceipt = printReceipt;
		PrintCBTransaction = printCBTransaction;
		UseDirectSync = useDirectSync;
		SharedPrinterId = sharedPrinterId;
		PrintProofIfClosed = printProofIfClosed;
		ProofQty = proofQty;
		ProofName = proofName;
		// By default the request sends the order to preparation and closes it. The flags below
		// then choose how receipts and proofs come back.
		LocalSalesOrderMobileObject = OpSalesOrder.ToSalesOrderMobileObject();
		LocalSalesOrderMobileObject.SendToPreparation = true;
		LocalSalesOrderMobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
		LocalSalesOrderMobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachine().Name;
		LocalSalesOrderMobileObject.CloseSalesOrder = true;
		LocalSalesOrderMobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId( OpSalesOrder.SalesOrder );
		LocalSalesOrderMobileObject.PrintNote = false;
		LocalSalesOrderMobileObject.IgnoreOuOfStockAction = true;
		LocalSalesOrderMobileObject.SharedPrinterId = SharedPrinterId;
		LocalSalesOrderMobileObject.PrintReceipt = PrintReceipt == true;

		ServerPrintsReceipt = useReceiptDestination
			&& PosReceiptDestination.ServerPrints( ViewModelService, SharedPrinterId );
		// There are three receipt modes. In the first, the server prints and CB transactions stay
		// merged. In the second, an embedded printer with no shared printer and no standard
		// receipt gets mobile receipt text items with CB transactions separated. In every other
		// case, plain receipt text items are returned.
		if( ServerPrintsReceipt ) {
			LocalSalesOrderMobileObject.PrintCBTransactions = PrintCBTransaction == true;
			LocalSalesOrderMobileObject.SeparateCBTransactions = false;
		} else if( ViewModelService.PosMachineService.UseEmbeddedPrinter && string.IsNullOrEmpty( SharedPrinterId ) && !withStandardReceipt ) {
			LocalSalesOrderMobileObject.WithMobileReceiptTextItems = true;
			LocalSalesOrderMobileObject.PrintCBTransactions = PrintCBTransaction == true;
			LocalSalesOrderMobileObject.SeparateCBTransactions = true;
		} else {
			LocalSalesOrderMobileObject.WithReceiptTextItems = true;
			LocalSalesOrderMobileObject.PrintCBTransactions = PrintCBTransaction == true;
			LocalSalesOrderMobileObject.SeparateCBTransactions = false;
		}
		// With an embedded printer and no shared printer, the proof comes back as mobile text
		// items rather than being printed by the server.
		if( PrintProofIfClosed ) {
			if( ViewModelService.PosMachineService.UseEmbeddedPrinter && string.IsNullOrEmpty( SharedPrinterId ) ) {
				LocalSalesOrderMobileObject.PrintProofIfClosed = false;
				LocalSalesOrderMobileObject.WithMobileProofTextItems = true;
			} else {
				LocalSalesOrderMobileObject.PrintProofIfClosed = true;
				LocalSalesOrderMobileObject.WithMobileProofTextItems = false;
			}
			LocalSalesOrderMobileObject.ProofQty = ProofQty;
			LocalSalesOrderMobileObject.ProofName = ProofName;
		}
		if( ViewModelService.PosMachineService.UseEmbeddedPrinter && string.IsNullOrEmpty( SharedPrinterId ) ) {
			LocalSalesOrderMobileObject.SeparateProductVouchers = true;
		}
		// Minimal mode switches off preparation and every print flag set above and asks for a
		// minimal result. It needs DataSaver enabled, no standard receipt, and a server version
		// that supports the feature. It must stay after the other assignments or they would turn
		// the flags back on.
		if (DataSaver.IsEnabled && !withStandardReceipt && RenriLiaVersion.Supports( Brimera.ApplicationObjects.SystemConfig.RenriLiaVersion, MinimalSaleFeature )) {
			LocalSalesOrderMobileObject.SendToPreparation = false;
			LocalSalesOrderMobileObject.PrintReceipt = false;
			LocalSalesOrderMobileObject.PrintCBTransactions = false;
			LocalSalesOrderMobileObject.SeparateCBTransactions = false;
			LocalSalesOrderMobileObject.WithReceiptTextItems = false;
			LocalSalesOrderMobileObject.WithMobileReceiptTextItems = false;
			LocalSalesOrderMobileObject.PrintProofIfClosed = false;
			LocalSalesOrderMobileObject.WithMobileProofTextItems = false;
			LocalSalesOrderMobileObject.MinimalResult = true;
		}
	}

	/// <summary>
	/// Set by ApplyMinimalResult when the server's total, rounded to cents, differs from the local
	/// one.
	/// </summary>
	public bool TotalDiffersFromTheCaisse { get; private set; }

	/// <summary>
	/// Returns false when the reply has no order, has a different order id, or lacks a receipt
	/// number or digital signature; the caller then postpones the sale. Otherwise the totals are
	/// compared before they are overwritten. For example, a stored 10.004 and a sent 10.00 both
	/// round to 10.00, so no difference is flagged. The server's fiscal and total fields are then
	/// copied onto the local order.
	/// </summary>
	private bool ApplyMinimalResult( SalesOrderMobileObject reply ) {
		var sent = OpSalesOrder.SalesOrder;
		var stored = reply.SalesOrder;
		if( stored is null || stored.SalesOrderId != sent.SalesOrderId
			|| string.IsNullOrEmpty( stored.ReceiptNumber ) || string.IsNullOrEmpty( stored.DigitalSignature ) ) {
			return false;
		}
		TotalDiffersFromTheCaisse = Math.Round( stored.TotalDue, 2 ) != Math.Round( sent.TotalDue, 2 );
		sent.ReceiptNumber = stored.ReceiptNumber;
		sent.DigitalSignature = stored.DigitalSignature;
		sent.IsFirstDigitalSignature = stored.IsFirstDigitalSignature;
		sent.ClosedDate = stored.ClosedDate;
		sent.TaxDetails = stored.TaxDetails;
		sent.FiscalPosMachineName = stored.FiscalPosMachineName;
		sent.ClosedPosMachineName = stored.ClosedPosMachineName;
		sent.ClosedUserLogin = stored.ClosedUserLogin;
		sent.DocumentType = stored.DocumentType;
		sent.SalesOrderType = stored.SalesOrderType;
		sent.SoftwareIdentidy = stored.SoftwareIdentidy;
		sent.SoftwareVersion = stored.SoftwareVersion;
		sent.Status = stored.Status;
		sent.CashInStatus = stored.CashInStatus;
		sent.PaymentReceivedDate = stored.PaymentReceivedDate;
		sent.TotalDue = stored.TotalDue;
		sent.TotalDueWoTax = stored.TotalDueWoTax;
		sent.SubTotal = stored.SubTotal;
		sent.TaxAmount = stored.TaxAmount;
		sent.TotalPaymentReceived = stored.TotalPaymentReceived;
		// Payments from the reply are appended only when their id is not already in the local
		// list, so repeated replies add no duplicates.
		if( reply.SalesOrderPayments is { Length: > 0 } payments ) {
			foreach( var payment in payments ) {
				if( OpSalesOrder.SalesOrderPayments.All( known => known.SalesOrderPaymentId != payment.SalesOrderPaymentId ) ) {
					OpSalesOrder.SalesOrderPayments.Add( payment );
				}
			}
		}
		return true;
	}

	protected override void OnIsBusyChanged( bool isBusy ) {
		PageViewModel.IsBusy = isBusy;
	}

	public bool UseDirectSync { get; set; }

	public bool PrintProofIfClosed { get; set; }

	public int? ProofQty { get; set; }

	public string? ProofName { get; set; }


	private bool? PrintCBTransaction { get; set; }

	private bool? PrintReceipt { get; set; }

	public string? SharedPrinterId { get; set; }

	public bool ServerPrintsReceipt { get; }

	public EMergeMode MergeMode { get; private set; }

	public BaseBusinessPageViewModel PageViewModel {
		get { return this._PageViewModel; }
		private set {
			// The change notification is raised only when a different page view model is assigned.
			if( this._PageViewModel == value ) {
				return;
			}
			this._PageViewModel = value;
			OnPropertyChanged();
		}
	}

	private OpSalesOrder OpSalesOrder { get; set; }

	private SalesOrderMobileObject LocalSalesOrderMobileObject { get; set; }

	private SalesOrderMobileObject ServerSalesOrderMobileObject { get; set; }

	/// <summary>
	/// Counts failed posts. Because of ++RetryAttempt &lt; 2, the first failure gives 1 and
	/// triggers a retry, and the second gives 2 and postpones the sale.
	/// </summary>
	private int RetryAttempt { get; set; }

	public string? LastErrorMessage { get; set; }

	public bool? LastExecutionResult { get; set; }

	public bool SyncFailed { get; set; }

	/// <summary>
	/// Text to show when the server refused the sale; it is set only on the refusal paths.
	/// </summary>
	public string? BusinessRefusal { get; private set; }

	public List<TextItem>? ReceiptTextItems { get; set; }

	public List<TextItem>? BankReceiptTextItems { get; private set; }

	/// <summary>
	/// Resolved from the app's service provider on every access. It is null when there is no
	/// current application or no registered store.
	/// </summary>
	private static Services.SalesDocumentStore? SalesDocuments =>
		IPlatformApplication.Current?.Services.GetService<Services.SalesDocumentStore>();

	/// <summary>
	/// Bank receipts are built only when CB transaction printing was requested as true.
	/// </summary>
	private List<TextItem>? BuildBankReceiptTextItems() {
		if( PrintCBTransaction != true ) {
			return null;
		}
		return GetBankReceiptTextItems( OpSalesOrder );
	}

	/// <summary>
	/// Collects text items from each payment that is not cancelled and has transaction receipt
	/// commands, wrapped at width 28 and aligned left. It returns null rather than an empty list
	/// when nothing is found.
	/// </summary>
	public static List<TextItem>? GetBankReceiptTextItems( OpSalesOrder opSalesOrder ) {
		if( opSalesOrder.SalesOrderPayments is null ) {
			return null;
		}
		var tickets = new List<TextItem>();
		foreach( var payment in opSalesOrder.SalesOrderPayments ) {
			if( !string.IsNullOrEmpty( payment.TransactionReceiptCmds ) && !payment.IsCancelled ) {
				tickets.AddRange( TextItemsHelperForApp.Default.GetTextItemsForText(
					payment.TransactionReceiptCmds!, 28, ETextAlignment.Left ) );
			}
		}
		return tickets.Count > 0 ? tickets : null;
	}


	protected override void Execute( Action<bool?> callback ) {
		// Quotations are rejected before anything is queued or posted.
		if( QuotationRules.IsQuotation( OpSalesOrder.SalesOrder ) ) {
			CancelStep( callback, "Un devis ne s'encaisse pas. Transformez-le en commande (acompte) depuis la liste des devis de la caisse." );
			return;
		}
		FireAndForget.Forget(PostStepAsync(callback), callback);
	}


	/// <summary>
	/// Null when the local queue is inactive, so every Add, Complete and Release call on it is
	/// skipped.
	/// </summary>
	private static Services.PosSalesQueue? LocalQueue =>
		PosSalesQueue.IsActive ? IPlatformApplication.Current?.Services.GetService<Services.PosSalesQueue>() : null;

	private async Task PostStepAsync( Action<bool?> callback ) {
		// The sale is added to the local queue before posting and stays there until Complete or
		// Release. A retry calls Add again for the same object.
		LocalQueue?.Add( LocalSalesOrderMobileObject );
		await CallApiAsync( () => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync( LocalSalesOrderMobileObject, false ),
			nameof(PostStepAsync),
			data => {
				this.ServerSalesOrderMobileObject = data;
				var minimalLines = data.SalesOrderDetails;
				// A minimal-mode reply without detail lines is read through its result code and
				// ApplyMinimalResult instead of being copied wholesale.
				if( LocalSalesOrderMobileObject.MinimalResult && (minimalLines is null || minimalLines.Length == 0) ) {
					// Any result code other than 0, 1 or 7 counts as a refusal. The queue entry is
					// completed, so it is not resent, and the workflow cancels.
					if( data.Result is not (0 or 1 or 7) ) {
						this.LastExecutionResult = false;
						this.LastErrorMessage = data.ErrorMessage;
						this.BusinessRefusal = string.IsNullOrWhiteSpace( data.ErrorMessage )
							? "La caisse a refusé la vente." : data.ErrorMessage;
						LocalQueue?.Complete( LocalSalesOrderMobileObject );
						CancelStep( callback );
						return;
					}
					if( !ApplyMinimalResult( data ) ) {
						PostponeSale( callback, "Réponse de la caisse illisible : la vente est gardée et sera renvoyée." );
						return;
					}
				} else {
				// A full reply replaces the local order. Details and payments are replaced only
				// when the reply has non-empty arrays, so empty arrays leave the local ones in
				// place.
				OpSalesOrder.SalesOrder = ServerSalesOrderMobileObject.SalesOrder;
				if( ServerSalesOrderMobileObject.SalesOrderDetails is { Length: > 0 } ) {
					OpSalesOrder.SalesOrderDetails = ServerSalesOrderMobileObject.SalesOrderDetails.ToDictionary( it => it.SalesOrderDetailId );
				}
				if( ServerSalesOrderMobileObject.SalesOrderPayments is { Length: > 0 } ) {
					OpSalesOrder.SalesOrderPayments = ServerSalesOrderMobileObject.SalesOrderPayments.ToList();
				}
				}
				this.LastExecutionResult = true;
				this.ReceiptTextItems = ServerSalesOrderMobileObject.ResultReceiptTextItems?.ToList();
				// On success the document is saved together with the server reply and the queue
				// entry is completed before FinalStep.
				SalesDocuments?.Save( LocalSalesOrderMobileObject, ServerSalesOrderMobileObject, null );
				LocalQueue?.Complete( LocalSalesOrderMobileObject );
				this.FinalStep(callback);
				return;
			},
			( string? errorMessage, Exception? error ) => {
				// The cash fund path is taken only when the error starts with 412, the cash fund
				// workflow is available and it has not been offered yet; the post is then retried
				// after it.
				if( (errorMessage?.StartsWith( "412" ) ?? false) && OpenCashFundWorkflow.IsAvailable && !_CashFundAsked ) {
					_CashFundAsked = true;
					OpenCashFundThenPost( callback, errorMessage );
					return;
				}
				LastExecutionResult = false;
				LastErrorMessage = errorMessage;
				// Messages starting with 412 are parsed with that code, and all others as 409
				// refusals. Any refusal completes the queue entry and cancels without retrying.
				string? refusal = errorMessage?.StartsWith( "412" ) == true
					? ReadRefusal( errorMessage, "412" ) : ReadBusinessRefusal( errorMessage );
				if( refusal is not null ) {
					BusinessRefusal = refusal;
					LocalQueue?.Complete( LocalSalesOrderMobileObject );
					CancelStep( callback );
					return;
				}
				if( ++RetryAttempt < 2 ) {
					FireAndForget.Forget( PostStepAsync( callback ), callback );
				} else {
					PostponeSale(callback, errorMessage);
				}
			}, true, Resources.Languages.AppRes.Processing );
	}

	public static string? ReadBusinessRefusal( string? errorMessage ) =>
		ReadRefusal( errorMessage, "409" );

	/// <summary>
	/// Extracts the label after a code prefix. For example, "409: Label" gives "Label" and a bare
	/// "409" gives "409". "4091 x" gives null because the character after the code is neither a
	/// space nor a colon, and so does any message not starting with the code.
	/// </summary>
	private static string? ReadRefusal( string? errorMessage, string code ) {
		if( errorMessage is null || !errorMessage.StartsWith( code, StringComparison.Ordinal ) ) {
			return null;
		}
		var rest = errorMessage[ code.Length.. ];
		if( rest.Length > 0 && rest[ 0 ] != ' ' && rest[ 0 ] != ':' ) {
			return null; // without doubt a longer code
		}
		var label = rest.TrimStart( ' ', ':' ).Trim();
		return label.Length > 0 ? label : code;
	}

	/// <summary>
	/// If the cash fund opens, the sale is posted again without resetting RetryAttempt. Otherwise
	/// the refusal label, or the whole message when it cannot be parsed, becomes BusinessRefusal.
	/// </summary>
	private void OpenCashFundThenPost( Action<bool?> callback, string refusal ) =>
		new OpenCashFundWorkflow( PageViewModel ).Run( result => {
			if( result == true ) {
				FireAndForget.Forget( PostStepAsync( callback ), callback );
			} else {
				LastExecutionResult = false;
				LastErrorMessage = refusal;
				BusinessRefusal = ReadRefusal( refusal, "412" ) ?? refusal;
				CancelStep( callback );
			}
		} );

	/// <summary>
	/// The sale still ends through FinalStep, not CancelStep. It is saved locally with the error,
	/// handed to the hub queue and released from the local queue, and bank receipts are rebuilt
	/// locally because no server reply exists.
	/// </summary>
	private void PostponeSale(Action<bool?> callback, string? errorMessage) {
		SyncFailed = true;
		SalesDocuments?.Save( LocalSalesOrderMobileObject, null, errorMessage );
		IPlatformApplication.Current?.Services.GetService<Services.HubSalesQueue>()?.TryEnqueue( LocalSalesOrderMobileObject );
		LocalQueue?.Release( LocalSalesOrderMobileObject );
		BankReceiptTextItems = BuildBankReceiptTextItems();
		FinalStep( callback );
	}
}
