/*
 * Wraps a Settings object under the settings key; the private property is serialized because
 * JsonProperty opts it in.
 */
using Newtonsoft.Json;

namespace BraveRo
{
    public class RequestBody_Settings
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        [JsonProperty(PropertyName = "settings")]
        private Settings Settings { get; set; }


        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public RequestBody_Settings(Settings settings)
        {
            // The reference is stored as given, so a null argument is sent as null.
            Settings = settings;
        }
    }
}
