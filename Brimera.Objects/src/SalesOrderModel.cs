/*
 * Groups one SalesOrder with its detail, payment, event log and machine event lists so they travel
 * as one data contract; any list may be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderModel : BaseObject
	{
		[DataMember]
		public SalesOrder SalesOrder { get; set; }

		[DataMember]
		public List<SalesOrderDetail> SalesOrderDetails { get; set; }

		[DataMember]
		public List<SalesOrderPayment> SalesOrderPayments { get; set; }

		[DataMember]
		public List<EventLog> EventLogs { get; set; }

		[DataMember]
		public List<PosMachineEvent> PosMachineEvents { get; set; }
	}
}
