/*
 * Keeps a cached UserReportConfig in step with the OpeConfig text of a SystemConfigurationState.
 * The Config getter parses that text once, callers edit the cached object, and Synchronize writes
 * it back as text and clears TechConfig. CancelChanges drops the cache so the next read parses the
 * stored text again.
 */
using Newtonsoft.Json;

namespace Brimera.Objects
{
    public class UserReportSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public UserReportSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        private UserReportConfig _Config = null;
        public UserReportConfig Config
        {
            get
            {
                // An empty OpeConfig and a null parse result both fall back to a new
                // UserReportConfig, so Config never returns null.
                return _Config ??=
                       (!string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                           ? UserReportConfig.Deserialize(SystemConfigurationState.OpeConfig)
                           : null) ??
                       new UserReportConfig();
            }
        }

        public override string Info
        {
            get {  return null;}
        }
    }
}
