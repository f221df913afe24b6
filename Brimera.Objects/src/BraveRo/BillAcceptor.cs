using Newtonsoft.Json;


namespace BraveRo
{
    /// <summary>
    /// Banknote recycler and acceptor status flags as sent in JSON under bill_acceptor.
    /// </summary>
    public class BillAcceptor
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Recycler is connected
        [JsonProperty(PropertyName = "recycler_connect")]
        public bool RecyclerConnect { get; set; }

        // Recycler door is open
        [JsonProperty(PropertyName = "recycler_warning")]
        public bool RecyclerWarning { get; set; }

        // Acceptor door is open
        [JsonProperty(PropertyName = "door_open")]
        public bool DoorOpen { get; set; }

        // Recycler unit is enabled for session
        [JsonProperty(PropertyName = "unit_enable")]
        public bool UnitEnable { get; set; }

        // Recycler fault
        [JsonProperty(PropertyName = "recycler_error")]
        public bool RecyclerError { get; set; }

        // Banknote in or near ready position
        [JsonProperty(PropertyName = "entrance_bill_remain")]
        public bool EntranceBillRemain { get; set; }

        // Acceptor fault
        [JsonProperty(PropertyName = "acceptor_error")]
        public bool AcceptorError { get; set; }

        // Public Methods ----------------------------------------------------
        // =====================================================================

        // Constructor
        public BillAcceptor()
        {
        }
    }

}
