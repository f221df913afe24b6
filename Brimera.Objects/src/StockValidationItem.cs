/*
 * One stock line as carried in StockValidationResult.InvalidItems. GetErrorMessage prints
 * ProductName, RequestedQty and AvailableQty, while ProductId and SalesOrderDetailId travel only
 * as data.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class StockValidationItem
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public decimal RequestedQty { get; set; }

        [DataMember]
        public decimal AvailableQty { get; set; }

        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
    }
}
