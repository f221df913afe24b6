/*
 * Plain data contract for one counted amount of a Type, with a VaultCounted that may be null and a
 * free-text Reason.
 */
using System;


namespace Brimera.Objects
{
	[System.Runtime.Serialization.DataContract]
	public class CashBookInventoryEntry
	{
		[System.Runtime.Serialization.DataMember]
		public string Type { get; set; }
		[System.Runtime.Serialization.DataMember]
		public decimal Counted { get; set; }
		[System.Runtime.Serialization.DataMember]
		public Nullable<decimal> VaultCounted { get; set; }
		[System.Runtime.Serialization.DataMember]
		public String Reason { get; set; }
	}
}
