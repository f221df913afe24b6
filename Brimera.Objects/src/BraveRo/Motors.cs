using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Motor running and error flags.
    /// </summary>
    public class Motors
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Collect motor is on
        [JsonProperty(PropertyName = "collect_motor_on")]
        public bool CollectMotorOn { get; set; }

        // Payout motor is on
        [JsonProperty(PropertyName = "payout_motor_on")]
        public bool PayoutMotorOn { get; set; }

        // Sorter motor is on
        [JsonProperty(PropertyName = "storter_motor_on")]
        public bool StorterMotorOn { get; set; }

        // Belt Error
        [JsonProperty(PropertyName = "belt_motor_error")]
        public bool BeltMotorError { get; set; }

        // Sorter motor error
        [JsonProperty(PropertyName = "sorter_motor_error")]
        public bool SorterMotorError { get; set; }
    }
}
