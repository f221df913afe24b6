/*
 * Pairs a sales order with an array of detail lines for data-contract transfer.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderDetailSplitResult
    {
        [DataMemberAttribute()]
        public SalesOrder SalesOrder { get; set; }

        [DataMemberAttribute()]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }
    }
}
