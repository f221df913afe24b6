using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Create a customer sales order transaction.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class NewCustomerSalesOrderTransactionRequest
	{
		/// <summary>
		/// Customer id to add a value to.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// Value of the transaction.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Decimal TransactionValue { get; set; }
		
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

		/// <summary>
		/// True if POS is in offline mode.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Boolean IsOffLine { get; set; }

		/// <summary>
		/// Code of the department.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String BusinessEntityBrimeraCode { get; set; }

		/// <summary>
		/// True when the transaction carries no vat.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool IsWoTax { get; set; }

		/// <summary>
		/// Additionnal store informations.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String RefData { get; set; }
	}
}
