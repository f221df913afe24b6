/*
 * Manages one SystemConfigurationState whose OpeConfig carries a BrimeraWebAppConfig; Synchronize
 * copies the cached object back into OpeConfig, and Info shows that stored text as is.
 */
namespace Brimera.Objects {
    /// <summary>
    /// Keeps BrimeraWebAppConfig as JSON in OpeConfig. The config is built on first read and
    /// cached for the life of this manager.
    /// </summary>
    public class BrimeraWebAppsSystemConfigurationStateManager : SystemConfigurationStateManager {

        private BrimeraWebAppConfig _Config;

        public BrimeraWebAppsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            // Reading Config here forces a parse if nothing was read yet, so an untouched manager
            // writes back the parsed or default config, serialized again.
            this.SystemConfigurationState.OpeConfig = this.Config.ToString();
        }

        public BrimeraWebAppConfig Config {
            get {
                if (_Config == null) {
                    // OpeConfig is read only while _Config is null, so later changes to OpeConfig
                    // made elsewhere are not seen by this instance.
                    _Config = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? BrimeraWebAppConfig.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Config == null) {
                        _Config = new BrimeraWebAppConfig();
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
