/*
 * Returns preparation lines together with a single TargetPrintLocation value.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderDetailForPreparationResult : BaseObject
	{
		[DataMember]
		public SalesOrderDetailForPreparation[] SalesOrderDetailForPreparations { get; set; }

		[DataMember]
		public int TargetPrintLocation { get; set; }
	}
}
