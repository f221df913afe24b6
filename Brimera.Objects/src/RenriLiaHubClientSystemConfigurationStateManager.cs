/*
 * Keeps one cloud agent configuration object cached for a SystemConfigurationState, read lazily
 * from OpeConfig. Synchronize writes only OpeConfig and leaves TechConfig as it was, unlike the
 * managers that set it to null. CancelChanges drops the cache, so the next read reloads the stored
 * string.
 */
namespace Brimera.Objects
{
    public class RenriLiaHubClientSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private CloudAgentConfig _Config;

        public RenriLiaHubClientSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            //OpeConfig
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        public CloudAgentConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Falls back to a new object with the 2000 ms and 15000 ms timing defaults
                    // when nothing is stored or deserialization gives null.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : CloudAgentConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                    {
                        _Config = new CloudAgentConfig();
                    }
                }
                return _Config;
            }
        }

        public override string Info => null;
    }
}
