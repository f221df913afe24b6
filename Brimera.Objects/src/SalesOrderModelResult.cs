/*
 * Wraps a single SalesOrderModel as a data contract result.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderModelResult : BaseObject
	{
		[DataMember]
		public SalesOrderModel SalesOrderModel { get; set; }
	}
}
