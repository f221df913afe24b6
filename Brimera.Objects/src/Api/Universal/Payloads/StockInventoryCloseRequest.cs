/*
 * Request to close a stock inventory, with an optional inventory date.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class StockInventoryCloseRequest
    {
        [DataMember]
        public DateTime? InventoryDate { get; set; }
    }
}
