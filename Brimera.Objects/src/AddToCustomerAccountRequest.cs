using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Adds an on-account paid sales order to a customer account.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class AddToCustomerAccountRequest
	{
		/// <summary>
		/// The on-account paid sales order id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid SalesOrderId { get; set; }

		/// <summary>
		/// Login of the customer account to load.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String CustomerLogin { get; set; }
	}
}
