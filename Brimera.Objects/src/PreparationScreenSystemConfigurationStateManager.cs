/*
 * Gives a preparation screen's configuration entry a cached PreparationScreenConfig, parsed from
 * OpeConfig on first read. Synchronize clears TechConfig and stores the config's JSON in
 * OpeConfig. CancelChanges discards the cache, so pending edits are lost and the stored text is
 * parsed again.
 */
namespace Brimera.Objects
{
    public class PreparationScreenSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private PreparationScreenConfig _Config;

        public PreparationScreenSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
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

        public PreparationScreenConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // Empty OpeConfig, or a null parse result, falls back to a config with every
                    // flag off.
                    PreparationScreenConfig preparationScreenConfig =
                        string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) == false ? PreparationScreenConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (preparationScreenConfig == null)
                    {
                        preparationScreenConfig = new PreparationScreenConfig();
                    }

                    _Config = preparationScreenConfig;
                }

                return _Config;
            }
        }

        public override string Info { get { return null; } }
    }
}
