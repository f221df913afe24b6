/*
 * Request payload for a proof built from a receipt, with a name, a customer, an optional total and
 * a quantity.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CreateSalesOrderProofRequest
    {
        [DataMember]
        public string ReceiptNumber { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CustomerUpsertPayload Customer { get; set; }

        [DataMember]
        public decimal? TotalValue { get; set; }

        /// <summary>
        /// The initializer sets 1 only when the constructor runs. DataContractSerializer skips
        /// constructors, so with it a payload that lacks Qty deserializes to 0.
        /// </summary>
        [DataMember]
        public int Qty { get; set; } = 1;
    }
}
