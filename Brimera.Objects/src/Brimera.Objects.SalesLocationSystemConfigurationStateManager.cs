/*
 * Exposes the OpeConfig text of a SystemConfigurationState as a cached SalesLocationConfig. Config
 * parses that text on first access and callers edit the returned object. Synchronize writes its
 * JSON back, and CancelChanges drops the cache so the next access rereads OpeConfig, losing edits
 * not yet synchronized.
 */
namespace Brimera.Objects
{
    public class SalesLocationSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        SalesLocationConfig _Config;

        public SalesLocationSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {

        }

        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        public SalesLocationConfig Config
        {
            get
            {
                return _Config ?? (_Config = (string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : SalesLocationConfig.Deserialize(SystemConfigurationState.OpeConfig)) ?? new SalesLocationConfig());
            }
        }

        public override string Info => null;
    }
}
