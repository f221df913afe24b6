/*
 * Product event with a name, an optional offset timestamp, a POS id and an item array.
 */
using System;

namespace Brimera.Objects.api
{
    public class ProductEvent
    {
        public string EventName { get; set; }
        public DateTimeOffset? EventTime { get; set; }
        public string PosId { get; set; }
        public ProductEventItem[] Items { get; set; }
    }
}
