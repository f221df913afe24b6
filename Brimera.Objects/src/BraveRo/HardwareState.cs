/*
 * Pairs motor and sensor states under the motors and sensors keys; ResponseData reads it from
 * hardware_state.
 */
using Newtonsoft.Json;

namespace BraveRo
{
    public class HardwareState
    {
        // Motors
        [JsonProperty(PropertyName = "motors")]
        public Motors Motors { get; set; }

        // Sensors
        [JsonProperty(PropertyName = "sensors")]
        public Sensors Sensors { get; set; }
    }
}
