/*
 * Reply to a stock movement: the stock quantity and whether the movement was already recorded.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class StockMovementResult
    {
        [DataMember]
        public decimal QtyInStock { get; set; }

        [DataMember]
        public bool AlreadyRecorded { get; set; }
    }
}
