/*
 * Holds the reservation system's operational configuration as a lazily parsed object over the
 * shared SystemConfigurationState, a fixed colour palette and serializable mail template shapes.
 * The manager reads OpeConfig once into a cached ReservationConfig, callers edit that object, then
 * Synchronize writes its string form back and clears TechConfig; CancelChanges drops the cache so
 * the next read parses the stored text again.
 */
using static Brimera.Common.Extensions;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    public class ReservationSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private ReservationConfig? _Config = null;

        public ReservationSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            // Reading Config here creates the cached object if needed, so synchronizing without
            // prior edits still writes a default configuration when none was stored.
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            // Edits made on the previously returned Config instance are lost; a caller still
            // holding that instance has an object that Synchronize no longer writes.
            _Config = null;
        }

        #region Properties
        public ReservationConfig Config
        {
            // Parses only while the cache is empty; an empty stored string or a null result from
            // Deserialize both fall back to a fresh ReservationConfig, so Config never returns
            // null and edits to it persist until Synchronize or CancelChanges.
            get => _Config ??= (!string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? ReservationConfig.Deserialize(SystemConfigurationState.OpeConfig) : null) ?? new ReservationConfig();
        }
        #endregion

        public override string Info
        {
            get => null;
        }
    }


    public class CarreColor: BaseObject
    {
        public string Name { get; set; }
        public string Hex { get; set; }

        public CarreColor(string name, string hex)
        {
            Name = name;
            Hex = hex;
        }
        public static readonly CarreColor Red = new CarreColor("Red", "#FF0000");
        public static readonly CarreColor Green = new CarreColor("Green", "#00FF00");
        public static readonly CarreColor Blue = new CarreColor("Blue", "#0000FF");
        public static readonly CarreColor Yellow = new CarreColor("Yellow", "#FFFF00");
        public static readonly CarreColor Black = new CarreColor("Black", "#000000");
        public static readonly CarreColor White = new CarreColor("White", "#FFFFFF");
        public static readonly CarreColor Gray = new CarreColor("Gray", "#808080");
        public static readonly CarreColor Orange = new CarreColor("Orange", "#FFA500");
        public static readonly CarreColor Purple = new CarreColor("Purple", "#800080");
        public static readonly CarreColor Pink = new CarreColor("Pink", "#FFC0CB");
        public static readonly CarreColor Turquoise = new CarreColor("Turquoise", "#40E0D0");
        public static readonly CarreColor Marron = new CarreColor("Maroon", "#A52A2A");
        public static readonly CarreColor Beige = new CarreColor("Beige", "#F5F5DC");
        public static readonly CarreColor Cyan = new CarreColor("Cyan", "#00FFFF");
        public static readonly CarreColor Magenta = new CarreColor("Magenta", "#FF00FF");

            /// <summary>
            /// Returns a new list on each call, so callers may add or remove items, but the items
            /// are the shared static instances, so setting Name or Hex on one changes it
            /// everywhere; Magenta comes before Marron here, unlike the field order.
            /// </summary>
            public static List<CarreColor> GetDefaultColors() => new List<CarreColor>
        {
            Red, Green, Blue, Yellow, Black, White, Gray, Orange, Purple, Pink, Turquoise, Magenta, Marron,
            Beige, Cyan
        };
    }

    public class MailTemplateField
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Desc { get; set; }
    }

    public class MailTemplateData
    {
        [DataMember] public IEnumerable<MailTemplateField> Fields { get; set; }
        [DataMember] public string Content { get; set; }
    }
}
