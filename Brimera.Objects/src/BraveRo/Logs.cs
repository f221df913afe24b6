/*
 * Describes one log entry bound to snake_case JSON keys; Operation carries such entries under logs
 * and ResponseData under log. PROPERTIES_COUNT is 8, equal to the eight serialized properties, so
 * it must change whenever a JSON property is added or removed.
 */
using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// OperationId ties an entry to an Operation, and Count is a plain int taken from the JSON;
    /// nothing here checks either against other data.
    /// </summary>
    public class Logs
    {
        // Constants -----------------------------------------------------------
        // =====================================================================

        public const int PROPERTIES_COUNT = 8;

        // Members -----------------------------------------------------------
        // =====================================================================

        // log id
        [JsonProperty(PropertyName = "log_id")]
        public int LogId { get; set; }

        // Operation id
        [JsonProperty(PropertyName = "operation_id")]
        public int OperationId { get; set; }

        // Info, Warning, Error
        [JsonProperty(PropertyName = "level")]
        public LogsLevel Level { get; set; }

        // Logs device type
        [JsonProperty(PropertyName = "device_type")]
        public DeviceType DeviceType { get; set; }

        // Logs device id
        [JsonProperty(PropertyName = "device_id")]
        public int DeviceId { get; set; }

        // Logs Code
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        // Logs description
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        // Logs count
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }
    }
}
