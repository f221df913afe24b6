/*
 * Describes one device as exchanged in JSON, with each property bound by a JsonProperty attribute
 * to a snake_case key; ResponseData carries a list of these under the devices key.
 * PROPERTIES_COUNT is 9, equal to the nine serialized properties, so adding or removing a JSON
 * property leaves it out of step unless it is changed too.
 */
using System;
using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// MaintDate is nullable, so a missing or null maint_date key stays null instead of becoming
    /// DateTime.MinValue.
    /// </summary>
    public class Device
    {
        // Constants -----------------------------------------------------------
        // =====================================================================

        public const int PROPERTIES_COUNT = 9;

        // Members -----------------------------------------------------------
        // =====================================================================

        // Device type
        [JsonProperty(PropertyName = "device_type")]
        public DeviceType DeviceType { get; set; }

        // Device description
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        // "COM1" or "USB3" or "/dev/ttyS0" or "Slot A" or "Azteq USB A3"
        [JsonProperty(PropertyName = "port_id")]
        public string PortId { get; set; }

        // DeviceStatus
        [JsonProperty(PropertyName = "status")]
        public DeviceStatus Status { get; set; }

        // Model
        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        // FW
        [JsonProperty(PropertyName = "firmware")]
        public string Firmware { get; set; }

        // MaintStatus
        [JsonProperty(PropertyName = "maint_status")]
        public MaintStatus MaintStatus { get; set; }

        // Date of last maintenance operation
        [JsonProperty(PropertyName = "maint_date")]
        public DateTime? MaintDate { get; set; }

        // VaultMax
        [JsonProperty(PropertyName = "vault_max")]
        public int VaultMax { get; set; }

        // Constructor
        public Device()
        {
        }
    }

}
