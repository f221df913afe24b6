/*
 * Groups a sales order with its detail lines and payments, plus an optional advance invoice number
 * and a refund order id, refund receipt number and refund bill number.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    public class SalesOrderData : BaseObject
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }
        [DataMember]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }
        [DataMember]
        public SalesOrderPayment[] SalesOrderPayments { get; set; }
        [DataMember]
        public string AdvanceInvoiceNumber { get; set; }
        [DataMember]
        public Guid? RefundSalesOrderId { get; set; }
        [DataMember]
        public string RefundReceiptNumber { get; set; }
        [DataMember]
        public string RefundBillNumber { get; set; }
    }
}
