/*
 * Serialisable snapshot of gift card stock figures: count and value pairs for cards in
 * circulation, sold, used and expiring, together with the reference date Today.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	/// <summary>
	/// Pilotage du stock de cartes cadeau.
	/// </summary>
	[DataContract]
	public sealed class GiftCardDashboard
	{
		/// <summary>
		/// Day count for the expiring window. As a constant it is not serialised with the figures.
		/// </summary>
		public const int ExpiringDays = 30;

		[DataMember]
		public int CirculationCount { get; set; }
		[DataMember]
		public decimal CirculationValue { get; set; }
		[DataMember]
		public int SoldCount { get; set; }
		[DataMember]
		public decimal SoldValue { get; set; }
		[DataMember]
		public int UsedCount { get; set; }
		[DataMember]
		public decimal UsedValue { get; set; }
		[DataMember]
		public int ExpiringCount { get; set; }
		[DataMember]
		public decimal ExpiringValue { get; set; }
		[DataMember]
		public DateTime Today { get; set; }
	}
}
