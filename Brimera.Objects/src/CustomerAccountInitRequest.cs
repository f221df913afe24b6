using System;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
	/// <summary>
	/// Bulk creation of customer account transactions.
	/// </summary>

	[System.Runtime.Serialization.DataContract]
	public class CustomerAccountInitRequest
	{
		/// <summary>
		/// Transactions to initialize.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public CustomerInitTransaction[] Transactions { get; set; }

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
