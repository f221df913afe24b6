/*
 * Plain data classes that Json.NET maps to and from snake_case JSON keys named in their
 * JsonProperty attributes: sensor flags, a settings payload, running totals, a totals query and a
 * user. Beyond property storage, the only code is two constructors that fill properties. Every
 * property is marked Required.Default, so a key missing from the JSON leaves the C# default
 * (false, 0, null or DateTime.MinValue) instead of failing deserialization.
 */
using System;

namespace BraveRo
{
    public class Sensors
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "bills_vault_removed", Required = Newtonsoft.Json.Required.Default)]
        public bool BillsVaultRemoved { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "collection_container_full", Required = Newtonsoft.Json.Required.Default)]
        public bool CollectionContainerFull { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "entrance_bill_remain", Required = Newtonsoft.Json.Required.Default)]
        public bool EntranceBillRemain { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "front_door_open", Required = Newtonsoft.Json.Required.Default)]
        public bool FrontDoorOpen { get; set; }
    }

    /// <summary>
    /// Uses the same JSON keys as the matching Sensors properties, so one body can be read into
    /// either class; Json.NET ignores keys it has no property for under its default settings.
    /// </summary>
    public class Sensors2
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "collection_container_full", Required = Newtonsoft.Json.Required.Default)]
        public bool CollectionContainerFull { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "front_door_open", Required = Newtonsoft.Json.Required.Default)]
        public bool FrontDoorOpen { get; set; }
    }

    public class Settings
    {
        /// <summary>
        /// The members are private, but Json.NET still reads and writes them because they carry
        /// JsonProperty; other code can set them only through the three-argument constructor.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "denominations", Required = Newtonsoft.Json.Required.Default)]
        private System.Collections.Generic.List<DenominationDb> Denominations { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "devices", Required = Newtonsoft.Json.Required.Default)]
        private System.Collections.Generic.List<Device> Devices { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "set_default", Required = Newtonsoft.Json.Required.Default)]
        private bool SetDefault { get; set; }
        /// <summary>
        /// Json.NET calls this public parameterless constructor, so a list absent from the JSON
        /// stays null rather than empty.
        /// </summary>
        public Settings()
        {
        }

        public Settings(bool setDefault, System.Collections.Generic.List<Device> devices, System.Collections.Generic.List<DenominationDb> denominations)
        {
            this.SetDefault = setDefault;
            // Copies into a fresh list so later changes to the caller's list do not reach this
            // object; a null argument gives an empty list, which serializes as [] rather than
            // null.
            this.Devices = new System.Collections.Generic.List<Device>();
            if (devices != null)
                this.Devices.AddRange(devices);
            this.Denominations = new System.Collections.Generic.List<DenominationDb>();
            if (denominations != null)
                this.Denominations.AddRange(denominations);
        }
    }

    public class Totals
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "count", Required = Newtonsoft.Json.Required.Default)]
        public int Count { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "total_diff", Required = Newtonsoft.Json.Required.Default)]
        public int TotalDiff { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "last_move_dt", Required = Newtonsoft.Json.Required.Default)]
        public DateTime LastMoveDt { get; set; }
    }

    public class TotalsGet
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "type", Required = Newtonsoft.Json.Required.Default)]
        public int Type { get; set; }
        /// <summary>
        /// Kept as raw strings, so no date format is checked or applied here and the text goes out
        /// exactly as set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "date_ini", Required = Newtonsoft.Json.Required.Default)]
        public string DateIni { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "date_end", Required = Newtonsoft.Json.Required.Default)]
        public string DateEnd { get; set; }
    }

    public class User
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "password", Required = Newtonsoft.Json.Required.Default)]
        public string Password { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "is_admin", Required = Newtonsoft.Json.Required.Default)]
        public bool IsAdmin { get; set; }
        public User()
        {
        }

        /// <summary>
        /// Sets only the credentials; IsAdmin stays false unless assigned afterwards or read from
        /// JSON.
        /// </summary>
        public User(string name, string password)
        {
            Name = name;
            Password = password;
        }
    }
}
