/*
 * Keeps a ScoringConfig in the state's OpeConfig: Config parses the text on first access and
 * caches it, or creates a new ScoringConfig when the text is empty or parsing yields null, and
 * Synchronize serializes the cached object back.
 */
namespace Brimera.Objects
{
    public class ScoringSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private ScoringConfig _Config;

        public ScoringSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public ScoringConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    _Config = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? ScoringConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (_Config == null)
                    {
                        _Config = new ScoringConfig();
                    }
                }
                return _Config;
            }
        }

        /// <summary>
        /// Reports the stored text, which differs from Config until Synchronize has run.
        /// </summary>
        public override string Info => SystemConfigurationState.OpeConfig;
    }
}
