using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// State of one coin hopper; every flag maps to a snake_case JSON field.
    /// </summary>
    public class HopperState
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Coin denomination (multiple of 10, coin value * 10) example: 0.10€ > 10; 0.20€ > 20; 0.50€ > 50
        [JsonProperty(PropertyName = "denomination")]
        public uint Denomination { get; set; }

        // Motor current exceeds operation threshold for 500 ms
        [JsonProperty(PropertyName = "current_exceeded")]
        public bool currentExceeded { get; set; }

        // Motor did not turn or encoder did not respond
        [JsonProperty(PropertyName = "payout_timeout")]
        public bool PayoutTimeout { get; set; }

        // Motor arrived to opto sensor in an unexpected direction
        [JsonProperty(PropertyName = "motor_reversed")]
        public bool MotorReversed { get; set; }

        // Status of obstruction sensor 
        [JsonProperty(PropertyName = "path_blocked")]
        public bool PathBlocked { get; set; }

        // Motor amplifier has shorted outputs or excessive direct current load
        [JsonProperty(PropertyName = "short_circuit")]
        public bool ShortCircuit { get; set; }

        // Status of opto beam sensor
        [JsonProperty(PropertyName = "opto_blocked")]
        public bool OptoBlocked { get; set; }

        // Something was detected in the hopper during powerup
        [JsonProperty(PropertyName = "powerup_detected")]
        public bool PowerUpDetected { get; set; }

        // Payout is disabled for session
        [JsonProperty(PropertyName = "payout_disabled")]
        public bool PayoutDisabled { get; set; }
    }

}
