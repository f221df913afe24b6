/*
 * Outcome of importing signed sales orders: one entry per order with its status, id, receipt
 * number and message, wrapped in a batch response.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ImportSignedSalesOrderResponse
    {
        /// <summary>
        /// These are the status values the class defines, but Status is a plain string, so the type
        /// does not restrict it to them.
        /// </summary>
        public const string Imported = "Imported";
        public const string AlreadyReceived = "AlreadyReceived";
        public const string Rejected = "Rejected";

        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string ReceiptNumber { get; set; }
        [DataMember]
        public string Message { get; set; }
    }

    [DataContract]
    public class ImportSignedSalesOrdersResponse
    {
        [DataMember]
        public ImportSignedSalesOrderResponse[] Results { get; set; }
    }
}
