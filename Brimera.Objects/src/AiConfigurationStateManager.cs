/*
 * Exposes an AiConfig kept as text in the state's OpeConfig field. Config parses that text once
 * and caches the object; Synchronize writes the object's ToString back, so edits to Config reach
 * the state only through Synchronize.
 */
namespace Brimera.Objects {
    public class AiConfigurationStateManager : SystemConfigurationStateManager {

        private AiConfig _Config;

        public AiConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            this.SystemConfigurationState.OpeConfig = this.Config.ToString();
        }

        public AiConfig Config {
            get {
                if (_Config == null) {
                    // Empty text or a null parse result both end in a new default AiConfig.
                    _Config = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? AiConfig.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Config == null) {
                        _Config = new AiConfig();
                    }
                }
                return _Config;
            }
        }

        public override string Info {
            get {
                return this.SystemConfigurationState.OpeConfig;
            }
        }
    }
}
