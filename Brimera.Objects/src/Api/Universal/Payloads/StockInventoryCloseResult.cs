/*
 * Result of closing a stock inventory: the date used and a list of inventory dates, which is empty
 * by default.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class StockInventoryCloseResult
    {
        [DataMember]
        public DateTime InventoryDate { get; set; }
        [DataMember]
        public DateTime[] InventoryDates { get; set; } = new DateTime[0];
    }
}
