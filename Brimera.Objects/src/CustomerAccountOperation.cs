using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	/// <summary>
	/// An invoice cited in a customer credit note receipt:
	/// the invoice number with the amount invoiced and the
	/// part of this amount debited.
	/// </summary>
	[DataContract]
	public class CustomerAccountOperationInvoice
	{
		/// <summary>
		/// Invoice number.
		/// </summary>
		[DataMember]
		public string Number { get; set; }

		/// <summary>
		/// Invoiced amount.
		/// </summary>
		[DataMember]
		public string InvoiceAmount { get; set; }

		/// <summary>
		/// Amount debited on the invoice.
		/// </summary>
		[DataMember]
		public string Allocated { get; set; }
	}

	/// <summary>
	/// The customer account movements, summarized for the Backoffice.
	/// </summary>
	[DataContract]
	public class CustomerAccountOperationSummary
	{
		/// <summary>
		/// The sales order behind the line.
		/// </summary>
		[DataMember]
		public Guid SalesOrderId { get; set; }
		/// <summary>
		/// Type of the transaction.
		/// </summary>
		[DataMember]
		public string TypeLabel { get; set; }
		/// <summary>
		/// True when the transaction cancels or returns a sales order.
		/// </summary>
		[DataMember]
		public bool IsCancellation { get; set; }
		/// <summary>
		/// Ticket or credit note number.
		/// </summary>
		[DataMember]
		public string Number { get; set; }
		/// <summary>
		/// Customer full name.
		/// </summary>
		[DataMember]
		public string Customer { get; set; }
		/// <summary>
		/// Operator.
		/// </summary>
		[DataMember]
		public string ByLine { get; set; }
		/// <summary>
		/// Amount.
		/// </summary>
		[DataMember]
		public string Amount { get; set; }
		/// <summary>
		/// Payment lines.
		/// </summary>
		[DataMember]
		public string[] Payments { get; set; }
		/// <summary>
		/// Invoices the credit note has debited, each one with the part
		/// debited on it.
		/// </summary>
		[DataMember]
		public CustomerAccountOperationInvoice[] Invoices { get; set; }
		/// <summary>
		/// Reason line, already formatted.
		/// </summary>
		[DataMember]
		public string Reason { get; set; }
		/// <summary>
		/// Label of the linked customer account movement receipt.
		/// </summary>
		[DataMember]
		public string LinkLabel { get; set; }
		/// <summary>
		/// Text of the link.
		/// </summary>
		[DataMember]
		public string LinkText { get; set; }
		/// <summary>
		/// Electronic signature line.
		/// </summary>
		[DataMember]
		public string SignedText { get; set; }
		/// <summary>
		/// Number of past prints.
		/// </summary>
		[DataMember]
		public int PrintCount { get; set; }

		/// <summary>True when the credit note debits some invoices.</summary>
		public bool HasInvoices => Invoices != null && Invoices.Any();
		/// <summary>True when the credit note has a reason.</summary>
		public bool HasReason => !string.IsNullOrEmpty(Reason);
		/// <summary>True when the movement is linked to a receipt.</summary>
		public bool HasLink => !string.IsNullOrEmpty(LinkText);
		/// <summary>True when the movement carries an electronic signature.</summary>
		public bool HasSigned => !string.IsNullOrEmpty(SignedText);
	}
}
