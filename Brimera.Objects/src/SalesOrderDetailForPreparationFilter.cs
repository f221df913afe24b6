/*
 * Carries optional criteria for preparation lines: four With flags, a print location mask, planned
 * and sent-to-preparation date bounds and order ids. Every member is nullable, so an unset
 * criterion stays distinct from false, zero or an empty array.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderDetailForPreparationFilter : BaseObject
	{
		[DataMember]
		public bool? WithShipped { get; set; }

		[DataMember]
		public bool? WithRequested { get; set; }

		[DataMember]
		public bool? WithReady { get; set; }
		
		[DataMember]
		public bool? WithPreparing { get; set; }
		
		[DataMember]
		public int? PrintLocations { get; set; }

		[DataMember]
		public DateTime? BeginPlanificationDate { get; set; }

		[DataMember]
		public DateTime? EndPlanificationDate { get; set; }

		[DataMember]
		public DateTime? BeginSendToPreparationDate { get; set; }

		[DataMember]
		public DateTime? EndSendToPreparationDate { get; set; }

		[DataMember]
		public Guid[] SalesOrderIds { get; set; }
	}
}
