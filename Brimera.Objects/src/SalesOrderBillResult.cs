/*
 * Data contract wrapping an array of sales order bills as a single result.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderBillResult : BaseObject
    {
        public SalesOrderBillResult()
        {
        }

        [DataMember]
        public SalesOrderBill[] SalesOrderBills { get; set; }
    }
}
