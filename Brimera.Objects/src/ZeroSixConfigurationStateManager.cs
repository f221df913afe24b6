/*
 * Keeps a ZeroSixConfig object in step with SystemConfigurationState.OpeConfig: Config
 * deserializes the text on first read, with a default object as fallback, and Synchronize stores
 * Config.ToString() back. Info returns the raw text.
 */
using System;

namespace Brimera.Objects
{
    public class ZeroSixConfigurationStateManager : SystemConfigurationStateManager
    {
        public ZeroSixConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Reading Config here creates a default config when none was loaded, so OpeConfig is
            // replaced on every call.
            this.SystemConfigurationState.OpeConfig = this.Config.ToString();
        }

        private ZeroSixConfig _config;
        public ZeroSixConfig Config
        {
            get
            {
                if (_config == null)
                {
                    // An empty setting skips Deserialize. A null result is replaced by a new
                    // ZeroSixConfig.
                    ZeroSixConfig temp = !String.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? ZeroSixConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    _config = temp ?? new ZeroSixConfig();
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
