/*
 * Groups the outcome data for one sales order id: an integer result code, an error message, and
 * two SalesOrder objects, the deposit invoice order and the source order.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class DepositInvoiceResult : BaseObject
    {
        public DepositInvoiceResult()
        {
            ;
        }

        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public Int32 ResultCode { get; set; }

        [DataMember]
        public String ErrorMessage { get; set; }

        [DataMember]
        public SalesOrder DepositInvoiceSalesOrder { get; set; }

        [DataMember]
        public SalesOrder SourceSalesOrder { get; set; }
    }
}
