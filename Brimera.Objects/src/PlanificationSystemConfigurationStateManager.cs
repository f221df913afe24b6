/*
 * Holds the planification settings being edited for one SystemConfigurationState. Config parses
 * OpeConfig on first read, or creates default settings when the text is empty or parsing returns
 * null, and then keeps that copy. Synchronize writes Config's JSON back and clears TechConfig,
 * while CancelChanges drops the copy so the next read starts again from the stored text.
 */
namespace Brimera.Objects
{
    public class PlanificationSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public override string Info => null;

        private PlanificationConfig _Config;

        public PlanificationSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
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
        public PlanificationConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    _Config = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? PlanificationConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (_Config == null)
                    {
                        _Config = new PlanificationConfig();
                    }
                }
                return _Config;
            }
        }
    }
}
