/*
 * Collects the data for a cash drawer report into one serializable object: the business entity,
 * the report, the grand total service, and arrays of headers, control items, sales orders,
 * details, adjectives, payments and total items. It holds no logic, and every member is a plain
 * settable property marked DataMember.
 */
namespace Brimera.Objects
{
    [System.Runtime.Serialization.DataContract()]
    public class CashDrawerReportDocument
    {
        public CashDrawerReportDocument()
        {
        }

        #region Extended Attributes
        [System.Runtime.Serialization.DataMember()]
        public BusinessEntity BusinessEntity { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public CashDrawerReport CashDrawerReport { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public GrandTotalService GrandTotalService { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public BusinessEntityHeader[] BusinessEntityHeaders { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public CashDrawerControlItem[] CashDrawerControlItems { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrder[] SalesOrders { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderDetailAdjective[] SalesOrderDetailAdjectives { get; set; }

        /// <summary>
        /// Holds SalesOrderPayment items despite its name. DataMember without a Name uses the
        /// property name, so renaming this property changes the serialized contract.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public SalesOrderPayment[] SalesOrderDetailPayments { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderTotalItem[] SalesOrderDetailTotalItems { get; set; }
        #endregion
    }
}
