using System;
using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Configuration, levels and counts for one denomination of a device, as returned in response
    /// data.
    /// </summary>
    public class DenominationDb
    {
        // Constants -----------------------------------------------------------
        // =====================================================================

        public const int PROPERTIES_COUNT = 16;

        // Members -----------------------------------------------------------
        // =====================================================================

        // Denomination of units
        [JsonProperty(PropertyName = "denomination")]
        public int Denomination { get; set; }

        // Physical device type
        [JsonProperty(PropertyName = "device_type")]
        public DeviceType DeviceType { get; set; }

        // If 'true' use recycler
        [JsonProperty(PropertyName = "recycler")]
        public bool Recycler { get; set; }

        // If recycler is enable -> 'true' use recycler, 'false' abort operation
        [JsonProperty(PropertyName = "exchangeable")]
        public bool Exchangeable { get; set; }

        // Recycler maximum capacity
        [JsonProperty(PropertyName = "recycler_max")]
        public int RecyclerMax { get; set; }

        // Recycler minimum level
        [JsonProperty(PropertyName = "recycler_min_lvl")]
        public int RecyclerMinLvl { get; set; }

        // Recycler reference level to start filling. This is customer level 1
        [JsonProperty(PropertyName = "recycler_ref_lvl")]
        public int RecyclerRefLvl { get; set; }

        // Recycler maximum level
        [JsonProperty(PropertyName = "recycler_max_lvl")]
        public int RecyclerMaxLvl { get; set; }

        // Units on recycler
        [JsonProperty(PropertyName = "recycler_count")]
        public int RecyclerCount { get; set; }

        // Units on vault
        [JsonProperty(PropertyName = "vault_count")]
        public int VaultCount { get; set; }

        // Device status
        [JsonProperty(PropertyName = "status")]
        public DeviceStatus Status { get; set; }

        // Device model
        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        // Device firmware
        [JsonProperty(PropertyName = "firmware")]
        public string Firmware { get; set; }

        // Minimum to initiate sale
        [JsonProperty(PropertyName = "sale_min_val")]
        public int SaleMinVal { get; set; }

        // Maintenance status
        [JsonProperty(PropertyName = "maint_status")]
        public MaintStatus MaintStatus { get; set; }

        // Maintenance date
        [JsonProperty(PropertyName = "maint_date")]
        public DateTime? MaintDate { get; set; }

        // Constructor
        public DenominationDb()
        {
        }
    }
}
