/*
 * Data contract identifying the sales order whose cancellation plan is requested.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CancellationPlanRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
    }
}
