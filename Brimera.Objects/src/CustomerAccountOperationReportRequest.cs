using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Backoffice request to report a customer account movement receipt.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class CustomerAccountOperationReportRequest
	{
		/// <summary>
		/// The customer account.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// The customer account movement.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid SalesOrderPaymentId { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PrinterUserLogin { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PrinterPosMachineName { get; set; }

		/// <summary>
		/// True when the response must carry the print to send to the printer.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Boolean WithPrinting { get; set; }
	}

	/// <summary>
	/// Backoffice request to report a customer transaction of a sales order.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class CustomerTransactionReportRequest
	{
		/// <summary>
		/// The sales order id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid SalesOrderId { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PrinterUserLogin { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PrinterPosMachineName { get; set; }
	}

	/// <summary>
	/// Backoffice request to synchronize the customer account data
	/// of a sales order.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class SyncCustomerAccountDataRequest
	{
		/// <summary>
		/// The sales order id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid SalesOrderId { get; set; }

		/// <summary>
		/// True to force the synchronization.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Boolean Force { get; set; }

		/// <summary>
		/// User Login.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String UserLogin { get; set; }

		/// <summary>
		/// Machine name.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PosMachineName { get; set; }
	}
}
