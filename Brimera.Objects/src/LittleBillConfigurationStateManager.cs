/*
 * Ties a LittleBillConfig object to the text in SystemConfigurationState.OpeConfig. Config
 * deserializes that text on first access, falling back to a default object when the text is empty
 * or unreadable, and Synchronize writes Config.ToString() back. Info returns the stored text
 * itself.
 */
using System;

namespace Brimera.Objects
{
    public class LittleBillConfigurationStateManager : SystemConfigurationStateManager
    {
        public LittleBillConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // This reads Config, so it writes a default config's text when nothing was loaded
            // before.
            this.SystemConfigurationState.OpeConfig = this.Config.ToString();
        }

        private LittleBillConfig _config;
        public LittleBillConfig Config
        {
            get
            {
                if (_config == null)
                {
                    // Deserialize is skipped for an empty setting. A null result from it is
                    // replaced by a new LittleBillConfig on the next line.
                    LittleBillConfig temp = !String.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? LittleBillConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    _config = temp ?? new LittleBillConfig();
                }

                return _config;
            }
        }

        public override string Info
        {
            get
            {
                return SystemConfigurationState.OpeConfig;
            }
        }
    }
}
