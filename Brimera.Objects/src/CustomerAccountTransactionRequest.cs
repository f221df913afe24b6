using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Create a customer account transaction.
	/// If the value is positive then it adds funds to the account.
	/// Negative value removes funds.
	/// </summary>

	[System.Runtime.Serialization.DataContract]
	public class CustomerAccountTransactionRequest
	{
		/// <summary>
		/// Customer id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// Value of the transaction.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Decimal Value { get; set; }

		/// <summary>
		/// Cash or Check.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String TransactionPaymentType { get; set; }
		
		/// <summary>
		/// True to apply to credit transaction.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool IsCreditTransaction { get; set; }

		/// <summary>
		/// A text value from external systems.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String AdditionalInfo { get; set; }

		/// <summary>
		/// True if POS is in offline mode.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Boolean IsOffLineMode { get; set; }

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
