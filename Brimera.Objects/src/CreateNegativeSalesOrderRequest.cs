using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Carries everything the server needs to issue the negative ticket for one sales order.
    /// </summary>
    [DataContract]
    public class CreateNegativeSalesOrderRequest
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>
        /// Reason for the cancellation.
        /// </summary>
        [DataMember]
        public string Reason { get; set; }

        /// <summary>
        /// True if a refund is requested.
        /// </summary>
        [DataMember]
        public bool Refund { get; set; }

        /// <summary>
        /// Payment type for the refund.
        /// </summary>
        [DataMember]
        public string RefundPaymentType { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

        [DataMember]
        public string SecurityCode { get; set; }
    }
}
