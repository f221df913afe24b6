using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
	/// <summary>
	/// An order as the till sends it to the server (/SalesOrder/SalesOrderMobileObject) and gets it
	/// back: the order, its lines, payments and logs, what the server must do with it (send to
	/// preparation, close, print...) and, in the answer, the result code and the text items to
	/// print on this device.
	/// </summary>
	public class SalesOrderMobileObject
	{
		/// <summary>
		/// Named values of Result. 0 is success; the server also answers 1 (already handled by
		/// the till) and 7 (order closed, changes dropped).
		/// </summary>
		public enum EMobileResultType
		{
			/// <summary>An answer made on this device while the server could not be reached.</summary>
			OfflineResult = -1,
			Success = 0
		}

		public SalesOrder SalesOrder { get; set; }
		public SalesOrderDetail[] SalesOrderDetails { get; set; }
		public SalesOrderPayment[] SalesOrderPayments { get; set; }
		public List<EventLog> EventLogs { get; set; }
		public PosMachineEvent[] PosMachineEvents { get; set; }

		public bool IsMergeMode { get; set; }
		/// <summary>Lets the server recognise a post it has already applied.</summary>
		public string IdemPotentId { get; set; }

		public string UserLogin { get; set; }
		public string PosMachineName { get; set; }
		public string ProfilId { get; set; }
		public string SharedPrinterId { get; set; }

		public bool EditSalesOrder { get; set; }
		public bool CloseSalesOrder { get; set; }
		public bool SendToPreparation { get; set; }
		public int? LevelToSend { get; set; }
		public int? LevelToRequest { get; set; }
		public bool IgnoreOuOfStockAction { get; set; }

		public bool PrintReceipt { get; set; }
		public bool PrintNote { get; set; }
		public bool PrintProofIfClosed { get; set; }
		public bool PrintCBTransactions { get; set; }
		public bool SeparateCBTransactions { get; set; }
		public bool SeparateProductVouchers { get; set; }
		public string ProofName { get; set; }
		public int? ProofQty { get; set; }

		/// <summary>Saves the order as a quotation, valid until QuotationEndDate, with its overall discount (-0.1 for 10 %) and reason.</summary>
		public bool SaveQuotation { get; set; }
		public DateTime? QuotationEndDate { get; set; }
		public double? QuotationDiscountPercent { get; set; }
		public string QuotationDiscountReason { get; set; }

		public bool WithOrderTextItems { get; set; }
		public bool WithReceiptTextItems { get; set; }
		public bool WithMobileReceiptTextItems { get; set; }
		public bool WithMobileNoteTextItems { get; set; }
		public bool WithMobileProofTextItems { get; set; }
		/// <summary>Asks the server to answer without the lines.</summary>
		public bool MinimalResult { get; set; }

		/// <summary>
		/// Moves the order to TargetSalesLocationItemId, or onto the order TargetSalesOrderId, with
		/// the ESalesOrderTransferOption flags in TransferLocationOptions.
		/// </summary>
		public bool TransferLocation { get; set; }
		public Guid? TargetSalesOrderId { get; set; }
		public Guid? TargetSalesLocationItemId { get; set; }
		public int TransferLocationOptions { get; set; }
		/// <summary>Asks the server to compute the special offers of the order.</summary>
		public bool ComputeSpecialOffers { get; set; }
		/// <summary>When the till made the request.</summary>
		public DateTime? OriginalDate { get; set; }

		/// <summary>The server's result code (see EMobileResultType).</summary>
		public int Result { get; set; }
		public string ErrorMessage { get; set; }
		public List<TextItem> ResultOrderTextItems { get; set; }
		public List<TextItem> ResultReceiptTextItems { get; set; }
		public List<TextItem> ResultNoteTextItems { get; set; }
		/// <summary>The card slips (SeparateCBTransactions), the proof and the product vouchers, each printed apart.</summary>
		public List<TextItem> ResultCBTransactionsTextItems { get; set; }
		public List<TextItem> ResultProofTextItems { get; set; }
		public List<TextItem> ResultProductVouchersTextItems { get; set; }
	}

	/// <summary>
	/// Asks the server to print (or return the text of) a document of a closed order: the receipt
	/// again, or a proof (expense report).
	/// </summary>
	public class SalesOrderMobileActionObject
	{
		public Guid SalesOrderId { get; set; }
		public string UserLogin { get; set; }
		public string PosMachineName { get; set; }
		public string SharedPrinterId { get; set; }

		public bool PrintReceipt { get; set; }
		public bool WithReceiptTextItems { get; set; }
		public bool PrintProof { get; set; }
		public bool WithProofTextItems { get; set; }
		public string ProofName { get; set; }
		public int? ProofQty { get; set; }
		public string ReprintReason { get; set; }
		/// <summary>Set when the receipt is printed for the first time.</summary>
		public bool FirstPrintIfNone { get; set; }

		public List<TextItem> ResultReceiptTextItems { get; set; }
		public List<TextItem> ResultProofTextItems { get; set; }

		/// <summary>
		/// A proof (isProof) or the receipt of the order. On an embedded printer the server returns
		/// the text items to print here; otherwise it prints the document itself.
		/// </summary>
		public static SalesOrderMobileActionObject ForDocument(Guid salesOrderId, string userLogin, string posMachineName,
			bool isProof, bool isEmbedded, string proofName, int? proofQty, string reprintReason)
		{
			return new SalesOrderMobileActionObject
			{
				SalesOrderId = salesOrderId,
				UserLogin = userLogin,
				PosMachineName = posMachineName,
				PrintProof = isProof && !isEmbedded,
				WithProofTextItems = isProof && isEmbedded,
				PrintReceipt = !isProof && !isEmbedded,
				WithReceiptTextItems = !isProof && isEmbedded,
				ProofName = proofName,
				ProofQty = proofQty,
				ReprintReason = reprintReason
			};
		}
	}

	/// <summary>
	/// Asks the server for the report of the closed orders the filter selects, printed on a shared
	/// printer or returned as text items.
	/// </summary>
	public class ClosedReportMobileActionObject
	{
		public string UserLogin { get; set; }
		public string PosMachineName { get; set; }
		public string SharedPrinterId { get; set; }
		public ClosedSalesOrderFilter Filter { get; set; }
		public bool PrintReport { get; set; }
		public bool WithReportTextItems { get; set; }

		public List<TextItem> ResultReportTextItems { get; set; }
	}

	/// <summary>
	/// Answer of /SalesOrder/CreateDeposit: ResultCode 0 on success, else ErrorMessage; the
	/// deposit's ticket and the order it was taken on.
	/// </summary>
	public class AdvanceOnOrderSalesOrderResult
	{
		public int ResultCode { get; set; }
		public string ErrorMessage { get; set; }
		public SalesOrder AdvanceSalesOrder { get; set; }
		public SalesOrder SourceSalesOrder { get; set; }
	}
}
