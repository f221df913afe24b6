using System.Collections.Generic;
using BraveRo.Enums;
using Newtonsoft.Json;

namespace BraveRo
{
    /// <summary>
    /// Body of a server reply; each member is filled only by the endpoints that return it and stays
    /// null otherwise.
    /// </summary>
    public class ResponseData
    {
        // Members -----------------------------------------------------------
        // =====================================================================

        // Determines if machine is busy with operation
        [JsonProperty(PropertyName = "busy")]
        public bool Busy { get; set; }

        // Determines if has occur a database error
        [JsonProperty(PropertyName = "db_error")]
        public bool DbError { get; set; }

        // Determines if the device is initialized
        [JsonProperty(PropertyName = "status")]
        public WsStatus Status { get; set; }

        // Determines a List with device information
        [JsonProperty(PropertyName = "denominations")]
        public List<DenominationDb> Denominations { get; set; }

        // Determines a List with device information
        [JsonProperty(PropertyName = "devices")]
        public List<Device> Devices { get; set; }

        // Information about the device
        [JsonProperty(PropertyName = "hardware_info")]
        public HardwareInfo HardwareInfo { get; set; }

        // Hardware state
        [JsonProperty(PropertyName = "hardware_state")]
        public HardwareState HardwareState { get; set; }

        // List with all available logs
        [JsonProperty(PropertyName = "log")]
        public List<Logs> Log { get; set; }

        // List with all available maintenance
        [JsonProperty(PropertyName = "maintenance")]
        public List<Maintenance> Maintenance { get; set; }

        // Current operation
        [JsonProperty(PropertyName = "operation")]
        public Operation Operation { get; set; }

        // List with all available operations
        [JsonProperty(PropertyName = "operations")]
        public List<Operation> Operations { get; set; }

        // Total accepted and dispensed amount
        [JsonProperty(PropertyName = "totals")]
        public Totals Totals { get; set; }

        // List with all available login users
        [JsonProperty(PropertyName = "users")]
        public List<User> Users { get; set; }

        // Sensors (legacy ICD)
        [JsonProperty(PropertyName = "sensors")]
        public Sensors2 Sensors { get; set; }


        // GallanexCoin 2020 ----------------------------------------------------
        // =====================================================================

        // Motors
        [JsonProperty(PropertyName = "motors")]
        public Motors Motors { get; set; }

        // Coin Sensors
        [JsonProperty(PropertyName = "coin_sensors")]
        public CoinSensors CoinSensors { get; set; }

        // Coin Acceptor
        [JsonProperty(PropertyName = "coin_acceptor")]
        public CoinAcceptor CoinAcceptor { get; set; }

        // Bill Acceptor
        [JsonProperty(PropertyName = "bill_acceptor")]
        public BillAcceptor BillAcceptor { get; set; }
    }

}
