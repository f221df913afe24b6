/*
 * Creates a supplier order under a given SalesOrderId. It names the supplier by string and carries
 * reference data, information text and an optional planned date.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SupplierNewOrderRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public string SupplierName { get; set; }

        [DataMember]
        public string RefData { get; set; }

        [DataMember]
        public string Information { get; set; }

        [DataMember]
        public DateTime? PlanificationDate { get; set; }
    }
}
