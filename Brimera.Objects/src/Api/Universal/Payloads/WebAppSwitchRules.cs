/*
 * Decides whether each known web app may be used, combining a fixed definition table, optional
 * licence services and per-establishment switches. ReasonOf returns null when access is allowed,
 * or a constant naming the blocking cause. Read builds those switches from system configuration
 * states fetched through a caller-supplied lookup. GetState substitutes a default state whenever
 * that lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Api.Universal.Payloads
{
    public static class WebAppSwitchRules
    {
        public const string KioskConfig = "kioskconfig";
        public const string BackOffice = "backoffice";
        public const string TimeManager = "timemanager";
        public const string RenriLiaPlus = "renriliaplus";
        public const string CashBook = "cashbook";

        public const string LicenceUnknown = "LicenceUnknown";
        public const string Licence = "Licence";
        public const string Establishment = "Establishment";

        public const string ManagerEnabledProperty = "IsManagerEnabled";

        /// <summary>
        /// Keyed case-insensitively; four entries (agent, stats, zreports, customers) are on by
        /// default, and only agent requires a licence.
        /// </summary>
        private static readonly Dictionary<string, WebAppDefinition> S_Definitions =
            new Dictionary<string, WebAppDefinition>(StringComparer.OrdinalIgnoreCase)
            {
                { TimeManager, new WebAppDefinition(TimeManager, false, null, "Manager") },
                { RenriLiaPlus, new WebAppDefinition(RenriLiaPlus, false, null, "Admin") },
                { KioskConfig, new WebAppDefinition(KioskConfig, false, null, "Admin") },
                { "agent", new WebAppDefinition("agent", true, "CarreAgent", "Manager") },
                { BackOffice, new WebAppDefinition(BackOffice, false, null, "Manager") },
                { "stats", new WebAppDefinition("stats", true, null, "Manager") },
                { "zreports", new WebAppDefinition("zreports", true, null, "Manager") },
                { "customers", new WebAppDefinition("customers", true, null, "Manager") },
                { "machines", new WebAppDefinition("machines", false, null, "Admin") }
            };

        /// <summary>
        /// Read always emits these two, even when they are absent from the enabled list, so they
        /// can be reported as off.
        /// </summary>
        public static IReadOnlyList<string> ToggledByEnabledWebApps { get; } =
            Array.AsReadOnly(new[] { KioskConfig, BackOffice });

        public static IEnumerable<WebAppDefinition> Definitions => S_Definitions.Values;

        public static WebAppDefinition DefinitionOf(string code)
        {
            WebAppDefinition definition;
            // Null or unknown codes yield null instead of throwing.
            return code != null && S_Definitions.TryGetValue(code, out definition) ? definition : null;
        }

        public static string ReasonOf(string code, IEnumerable<WebAppSwitch> switches, string[] services)
        {
            WebAppDefinition definition = DefinitionOf(code);
            // An unknown code therefore gets no reason, the same result as an allowed one.
            if (definition == null)
                return null;

            if (!string.IsNullOrEmpty(definition.RequiredLicence))
            {
                // Null services means licences were not provided, reported as LicenceUnknown
                // rather than Licence; for agent, services ["carreagent"] passes because the match
                // ignores case.
                if (services == null)
                    return LicenceUnknown;
                if (!services.Contains(definition.RequiredLicence, StringComparer.OrdinalIgnoreCase))
                    return Licence;
            }

            // Last occurrence wins.
            WebAppSwitch toggle = switches == null ? null : switches.LastOrDefault(item => string.Equals(item.Code, definition.Code, StringComparison.Ordinal));
            // Without a matching switch the definition default applies; the code match is ordinal,
            // so a switch coded "Stats" does not count for the "stats" definition even though
            // DefinitionOf("Stats") finds it.
            bool enabled = toggle != null ? toggle.IsEnabled : definition.DefaultEnabled;

            return enabled ? null : Establishment;
        }

        /// <summary>
        /// Builds one switch per listed code plus TimeManager and RenriLiaPlus, whose state lives
        /// in their own configuration items.
        /// </summary>
        public static List<WebAppSwitch> Read(Func<string, SystemConfigurationState> getState)
        {
            ZalneRexSystemConfigurationStateManager zalneRex = ReadZalneRex(getState);
            List<string> enabledWebApps = zalneRex.Config.EnabledWebApps;

            // Example: EnabledWebApps ["stats", "backoffice"] gives kioskconfig off, backoffice
            // on, stats on; Distinct and Contains compare case-sensitively.
            List<WebAppSwitch> result = ToggledByEnabledWebApps
                .Concat(enabledWebApps)
                .Distinct()
                .Select(code => new WebAppSwitch
                {
                    Code = code,
                    IsEnabled = enabledWebApps.Contains(code)
                })
                .ToList();

            // Appended after the list, so if EnabledWebApps also names timemanager or
            // renriliaplus, this later entry is the one ReasonOf picks.
            result.Add(new WebAppSwitch { Code = TimeManager, IsEnabled = ReadManagerEnabled(getState) });
            result.Add(new WebAppSwitch { Code = RenriLiaPlus, IsEnabled = new RenriLiaPlusSystemConfigurationStateManager(GetState(getState, SystemConfigurationItem.RenriLiaPlusManager)).RenriLiaPlusConfig.IsRenriLiaPlusEnabled });

            return result;
        }

        public static ZalneRexSystemConfigurationStateManager ReadZalneRex(Func<string, SystemConfigurationState> getState)
        {
            return new ZalneRexSystemConfigurationStateManager(GetState(getState, SystemConfigurationItem.ZalneRexManager));
        }

        private static bool ReadManagerEnabled(Func<string, SystemConfigurationState> getState)
        {
            // OpeConfig holds JSON; a missing or null IsManagerEnabled property casts to null and
            // reads as false, and blank text also gives false.
            string json = GetState(getState, SystemConfigurationItem.TimeTrackerManager).OpeConfig;
            if (!string.IsNullOrWhiteSpace(json))
                return ((bool?)JObject.Parse(json)[ManagerEnabledProperty]).GetValueOrDefault();
            else
                return false;
        }

        public static SystemConfigurationState GetState(Func<string, SystemConfigurationState> getState, SystemConfigurationItem item)
        {
            // Never returns null: a missing state is replaced by an empty one tied to the item
            // code and the global machine id.
            SystemConfigurationState state = getState(item.Code);
            if (state == null)
            {
                state = new SystemConfigurationState();
                state.SystemConfigurationItemCode = item.Code;
                state.PosMachineId = PosMachine.GlobalPosMachineId;
            }

            return state;
        }
    }

    /// <summary>
    /// Immutable description of one web app: its default state, an optional required licence, and
    /// the minimum role as a string such as Manager or Admin.
    /// </summary>
    public sealed class WebAppDefinition
    {
        public WebAppDefinition(string code, bool defaultEnabled, string requiredLicence, string minRole)
        {
            Code = code;
            DefaultEnabled = defaultEnabled;
            RequiredLicence = requiredLicence;
            MinRole = minRole;
        }

        public string Code { get; }
        public bool DefaultEnabled { get; }
        public string RequiredLicence { get; }
        public string MinRole { get; }
    }
}
