/*
 * Serializable record that pairs a sales order id, receipt number and bar code with a free-text
 * reason; it has no behaviour of its own.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GiftCardEgcMigrationAnomaly
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string ReceiptNumber { get; set; }
        [DataMember]
        public string BarCode { get; set; }
        [DataMember]
        public string Reason { get; set; }
    }
}
