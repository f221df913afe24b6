using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Operation request that also controls denomination validation.
    /// </summary>
    public class RequestBody2
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // When true the sent denominations are validate against maintenance and check operation
        [JsonProperty(PropertyName = "check_denominations")]
        public bool CheckDenominations { get; set; }

        // Only applies if denomination field is true. When true only denominations in operation parameter are check.
        [JsonProperty(PropertyName = "single_denomination")]
        public bool SingleDenomination { get; set; }

        [JsonProperty(PropertyName = "operation")]
        public Operation Operation { get; set; }


        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public RequestBody2(Operation operation, bool checkDenominations, bool singleDenomination)
        {
            Operation = operation;
            CheckDenominations = checkDenominations;
            SingleDenomination = singleDenomination;
        }
    }
}
