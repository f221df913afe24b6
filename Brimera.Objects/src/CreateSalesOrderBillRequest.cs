/*
 * Request payload that names a receipt by number and carries a customer payload, which may be
 * null.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CreateSalesOrderBillRequest
    {
        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public CustomerUpsertPayload Customer { get; set; }
    }
}
