/*
 * Persists a PricingPlanningConfig whose text can exceed one field: Synchronize splits it over
 * OpeConfig and TechConfig, and Config joins and parses them once, then caches the object.
 */
namespace Brimera.Objects {
    public class PricingPlanningSystemConfigurationStateManager : SystemConfigurationStateManager {

        private PricingPlanningConfig _Config;

        public PricingPlanningSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            var data = this.Config.ToString();
            // Split at 4000 characters: a 4500-character text puts characters 0 to 3999 in
            // OpeConfig and the remaining 500 in TechConfig, while a 4000-character text fits
            // whole in OpeConfig.
            if (data.Length > 4000) {
                this.SystemConfigurationState.OpeConfig = data.Substring(0, 4000);
                this.SystemConfigurationState.TechConfig = data.Substring(4000, data.Length - 4000);
            } else {
                this.SystemConfigurationState.OpeConfig = data;
                // Empty, not null, so a leftover tail from a longer earlier save cannot be
                // appended on the next read.
                this.SystemConfigurationState.TechConfig = string.Empty;
            }
        }

        public PricingPlanningConfig Config {
            get {
                if (_Config == null) {
                    var data = (this.SystemConfigurationState.OpeConfig ?? string.Empty) + (this.SystemConfigurationState.TechConfig ?? string.Empty);
                    _Config = !string.IsNullOrEmpty(data) ? PricingPlanningConfig.Deserialize(data) : null;
                    if (_Config == null) {
                        _Config = new PricingPlanningConfig();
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
