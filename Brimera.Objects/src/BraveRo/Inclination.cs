using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Tilt reading on two axes, serialized as x and y.
    /// </summary>
    public class Inclination
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // inclination on the x-axis
        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }

        // inclination on the y-axis
        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }
    }
}
