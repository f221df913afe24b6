namespace Brimera.Objects
{
    /// <summary>
    /// Config Manager to :
    /// - manage config data for Alert System.
    /// </summary>
    public class AlertSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private AlertConfig _Config;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemConfigurationState">Configuration State</param>
        public AlertSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        /// <summary>
        /// Synchronize Manager with SystemConfigurationState.
        /// </summary>
        public override void Synchronize()
        {
            // Everything is stored in OpeConfig; TechConfig is cleared on every synchronisation.
            SystemConfigurationState.TechConfig = null;
            // Reading Config creates a default instance, so synchronising without edits still
            // writes a serialised empty AlertConfig.
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        /// <summary>
        /// Cancel changes
        /// </summary>
        public void CancelChanges()
        {
            // Drops the edits; the next read of Config rebuilds from the stored OpeConfig.
            _Config = null;
        }

        /// <summary>
        /// Get Current Config
        /// </summary>
        public AlertConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    _Config = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? AlertConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    // Covers an empty OpeConfig and a deserialisation that returns null.
                    if (_Config == null)
                    {
                        _Config = new AlertConfig();
                    }
                }
                return _Config;
            }
        }

        /// <summary>
        /// Get info about current operator Config
        /// </summary>
        public override string Info
        {
            get
            {
                // This manager gives no operator summary.
                return null;
            }
        }
    }
}
