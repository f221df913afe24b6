using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Create the customer accounts report at a date.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class CustomerAccountsToDateRequest
	{
		/// <summary>
		/// Date of the report.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public DateTime Date { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String UserLogin { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PosMachineName { get; set; }
	}
}
