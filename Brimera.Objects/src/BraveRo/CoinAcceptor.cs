using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Coin acceptor status; Hoppers is private, but its JsonProperty attribute still lets
    /// Newtonsoft.Json read and write it.
    /// </summary>
    public class CoinAcceptor
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // A coin is in the acceptor or near ready position
        [JsonProperty(PropertyName = "coin_detected")]
        public bool CoinDetected { get; set; }

        // Trashdoor open
        [JsonProperty(PropertyName = "trashdoor_open")]
        public bool TrashdoorOpen { get; set; }

        // A fault is occurring
        [JsonProperty(PropertyName = "fault_code")]
        public int FaultCode { get; set; }

        // List of info on the hoppers
        [JsonProperty(PropertyName = "hoppers")]
        private List<HopperState> Hoppers { get; set; }
    }

}
