/*
 * Carries three identification strings read from the hardware_info key of ResponseData; a key
 * absent from the JSON leaves its property null.
 */
using Newtonsoft.Json;

namespace BraveRo
{
    public class HardwareInfo
    {
        // hardware api version
        [JsonProperty(PropertyName = "api_version")]
        public string ApiVersion { get; set; }

        // hardware model
        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        // Available currency
        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }
    }
}
