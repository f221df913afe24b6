/*
 * Keeps the PreparationLastStepConfig being edited for one SystemConfigurationState. Config parses
 * OpeConfig once, or makes a new instance when the text is empty or parsing yields null, and then
 * reuses that copy. Edits reach OpeConfig only when Synchronize runs, which also clears
 * TechConfig. CancelChanges discards the copy so the next read parses the stored text again.
 */
namespace Brimera.Objects
{
    public class PreparationLastStepSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public override string Info => null;

        private PreparationLastStepConfig _Config;

        public PreparationLastStepSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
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
        public PreparationLastStepConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    _Config = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? PreparationLastStepConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (_Config == null)
                    {
                        _Config = new PreparationLastStepConfig();
                    }
                }
                return _Config;
            }
        }
    }
}
