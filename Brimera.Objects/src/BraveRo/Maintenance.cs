using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Maintenance counters and limits for one denomination and device type.
    /// </summary>
    public class Maintenance
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Denominación de las unidades
        [JsonProperty(PropertyName = "denomination")]
        public int Denomination { get; set; }

        // Tipo de dispositivo
        [JsonProperty(PropertyName = "device_type")]
        public DeviceType DeviceType { get; set; }

        // Contador mantenimiento limpieza
        [JsonProperty(PropertyName = "clean_count")]
        public int CleanCount { get; set; }

        // Máximo mantenimiento limpieza
        [JsonProperty(PropertyName = "clean_max")]
        public int CleanMax { get; set; }

        // Contador kit mantenimiento
        [JsonProperty(PropertyName = "kit_count")]
        public int KitCount { get; set; }

        // Máximo kit mantenimiento
        [JsonProperty(PropertyName = "kit_max")]
        public int KitMax { get; set; }

        // Contador total mantenimiento
        [JsonProperty(PropertyName = "total_count")]
        public int TotalCount { get; set; }

        // Máximo total mantenimiento
        [JsonProperty(PropertyName = "total_max")]
        public int TotalMax { get; set; }

        /////////////////////////////////////////////////////////////////////////
        // NOTE: Add new properties with the same nomenclature as defined in the ICD
        /////////////////////////////////////////////////////////////////////////


        // NON transmitted properties... -------------------------------------
        // =====================================================================

        // Determina si fue seleccionado para un mantenimiento
        [JsonIgnore]
        public bool Select { get; set; }
    }
}
