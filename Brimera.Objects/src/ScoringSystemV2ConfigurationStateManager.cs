/*
 * Keeps a ScoringConfigV2 in OpeConfig, parsed once on first access and cached, and written back
 * by Synchronize.
 */
namespace Brimera.Objects
{
    public class ScoringSystemV2ConfigurationStateManager : SystemConfigurationStateManager
    {
        private ScoringConfigV2 _config;

        public ScoringSystemV2ConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public ScoringConfigV2 Config
        {
            get
            {
                if (_config == null)
                {
                    _config = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? ScoringConfigV2.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (_config == null)
                    {
                        // The default is a OneYear config whose Data array has exactly one
                        // element, which is null because decimal? defaults to null; this default
                        // is used both for empty OpeConfig and for a null parse.
                        _config = new ScoringConfigV2() {
                            Type = ScoringConfigType.OneYear,
                            Data = new decimal?[1]
                        };
                    }
                }

                return _config;
            }
        }

        public override string Info => SystemConfigurationState.OpeConfig;
    }
}
