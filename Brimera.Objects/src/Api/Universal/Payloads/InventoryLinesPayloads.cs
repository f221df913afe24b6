/*
 * Request to record counted quantities on an inventory form: the form's sales order id and one
 * count per line, each keyed by its detail id with an optional comment.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class InventoryLinesRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public InventoryLineCount[] Lines { get; set; } = new InventoryLineCount[0];
    }

    [DataContract]
    public class InventoryLineCount
    {
        [DataMember]
        public Guid SalesOrderDetailId { get; set; }
        [DataMember]
        public decimal Qty { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }
}
