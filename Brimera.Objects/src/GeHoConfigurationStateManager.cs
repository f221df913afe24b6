/*
 * Keeps a GeHoConfig object in step with the text in SystemConfigurationState.OpeConfig: Config
 * parses that text on first read, and Synchronize stores Config.ToString() back. Info shows the
 * raw stored text, not the item code.
 */
using System;

namespace Brimera.Objects
{
    public class GeHoConfigurationStateManager : SystemConfigurationStateManager
    {
        public GeHoConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Reading Config here creates a default config if none was loaded, so OpeConfig is
            // replaced on every call.
            this.SystemConfigurationState.OpeConfig = this.Config.ToString();
        }

        private GeHoConfig _Config;
        public GeHoConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // An empty setting, or one that Deserialize turns into null, leaves temp null,
                    // and a default GeHoConfig is then used.
                    var temp = !String.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? GeHoConfig.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (temp == null)
                    {
                        temp = new GeHoConfig();
                    }

                    _Config = temp;
                }

                return _Config;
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
