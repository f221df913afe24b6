/*
 * Keeps a DataCollectConfigurationData in the state's OpeConfig. Data parses OpeConfig once and
 * caches the object, falling back to a new instance on empty text or a null parse; Synchronize
 * serializes the cached object back into OpeConfig.
 */
namespace Brimera.Objects {
    public class DataCollectSystemConfigurationStateManager : SystemConfigurationStateManager {

        private DataCollectConfigurationData _Data;

        public DataCollectSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            this.SystemConfigurationState.OpeConfig = this.Data.ToString();
        }

        public DataCollectConfigurationData Data {
            get {
                if (_Data == null) {
                    _Data = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? DataCollectConfigurationData.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Data == null) {
                        _Data = new DataCollectConfigurationData();
                    }
                }
                return _Data;
            }
        }

        public override string Info {
            get {
                // Shows the last stored text, not the current in-memory Data.
                return this.SystemConfigurationState.OpeConfig;
            }
        }
    }
}
