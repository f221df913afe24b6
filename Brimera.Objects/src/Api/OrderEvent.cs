/*
 * Order event carrying cart, order, POS and external ids, an event name, an optional preparation
 * level and an optional timestamp for each stage.
 */
using System;

namespace Brimera.Objects.api
{
    /// <summary>
    /// This is a struct, so assigning or passing it copies every field, and changes made to a copy
    /// do not reach the original.
    /// </summary>
    public struct OrderEvent
    {
        public string CartId { get; set; }
        public string OrderId { get; set; }
        public string PosId { get; set; }
        public string ExternalId { get; set; }
        public string EventName { get; set; }
        public DateTime? CreatedTime { get; set; }
        public DateTime? AcceptedTime { get; set; }
        public DateTime? PaidTime { get; set; }
        public DateTime? SentToPreparationTime { get; set; }
        public int? PreparationLevel { get; set; }
        public DateTime? PreparedTime { get; set; }
        public DateTime? ShippedTime { get; set; }
        public DateTime? DeniedTime { get; set; }
        public DateTime? CanceledTime { get; set; }
        public DateTime? PlanificationTime { get; set; }
    }
}
