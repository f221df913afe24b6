using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Occupancy of the eight hopper sensors, one fixed JSON field each; more hoppers would need
    /// new properties.
    /// </summary>
    public class CoinSensors
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Is Hopper 1 sensor occupied
        [JsonProperty(PropertyName = "hopper1")]
        public bool Hopper1 { get; set; }

        // Is Hopper 2 sensor occupied
        [JsonProperty(PropertyName = "hopper2")]
        public bool Hopper2 { get; set; }

        // Is Hopper 3 sensor occupied
        [JsonProperty(PropertyName = "hopper3")]
        public bool Hopper3 { get; set; }

        // Is Hopper 4 sensor occupied
        [JsonProperty(PropertyName = "hopper4")]
        public bool Hopper4 { get; set; }

        // Is Hopper 5 sensor occupied
        [JsonProperty(PropertyName = "hopper5")]
        public bool Hopper5 { get; set; }

        // Is Hopper 6 sensor occupied
        [JsonProperty(PropertyName = "hopper6")]
        public bool Hopper6 { get; set; }

        // Is Hopper 7 sensor occupied
        [JsonProperty(PropertyName = "hopper7")]
        public bool Hopper7 { get; set; }

        // Is Hopper 8 sensor occupied
        [JsonProperty(PropertyName = "hopper8")]
        public bool Hopper8 { get; set; }
    }

}
