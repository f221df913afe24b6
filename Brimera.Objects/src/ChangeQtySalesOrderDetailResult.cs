/*
 * Data contract returned by a quantity change on an order line. It carries the sales order
 * together with a root detail line, a negative root line and an added root line.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ChangeQtySalesOrderDetailResult
    {
        #region Properties

        [DataMember]
        public SalesOrder SalesOrder { get; set; }

        [DataMember]
        public SalesOrderDetail RootSalesOrderDetail { get; set; }

        [DataMember]
        public SalesOrderDetail NegativeRootSalesOrderDetail { get; set; }

        [DataMember]
        public SalesOrderDetail AddedRootSalesOrderDetail { get; set; }

        #endregion
    }
}
