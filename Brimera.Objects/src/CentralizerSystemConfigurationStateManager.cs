/*
 * Keeps one centralizer configuration object cached for a SystemConfigurationState, read lazily
 * from OpeConfig. Synchronize writes it back as a string and sets TechConfig to null.
 * CancelChanges discards unsynchronized edits by dropping the cache, so the next read reloads the
 * stored text.
 */
namespace Brimera.Objects
{
    public class CentralizerSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private CentralizerConfig _Config;

        public CentralizerSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            //TechConfig
            SystemConfigurationState.TechConfig = null;
            //OpeConfig
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        public CentralizerConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty stored text and a null deserialization result both end in a new
                    // default object, so Config is never null.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : CentralizerConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                    {
                        _Config = new CentralizerConfig();
                    }
                }
                return _Config;
            }
        }

        public override string Info => null;
    }
}
