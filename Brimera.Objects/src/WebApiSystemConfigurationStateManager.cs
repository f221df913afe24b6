/*
 * Keeps a WebApiManagerConfig in the state's OpeConfig. Config parses OpeConfig on first read and
 * caches the object, using a new default config for empty text or a null parse, and Synchronize
 * writes the cached object's JSON back.
 */
namespace Brimera.Objects {
    public class WebApiSystemConfigurationStateManager : SystemConfigurationStateManager {

        private WebApiManagerConfig _Config;

        public WebApiSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            this.SystemConfigurationState.OpeConfig = this.Config.ToString();
        }

        public WebApiManagerConfig Config {
            get {
                if (_Config == null) {
                    _Config = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? WebApiManagerConfig.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Config == null) {
                        _Config = new WebApiManagerConfig();
                    }
                }
                return _Config;
            }
        }

        public override string Info {
            get {
                // Returns the raw stored JSON, not a formatted summary.
                return this.SystemConfigurationState.OpeConfig;
            }
        }
    }
}
