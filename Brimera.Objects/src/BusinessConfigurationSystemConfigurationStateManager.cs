/*
 * Wraps a BusinessConfigurationData stored as text in the state's OpeConfig. Data is parsed on
 * first access and cached, falling back to a new instance when OpeConfig is empty or parsing
 * returns null; Synchronize writes the cached object back to OpeConfig.
 */
namespace Brimera.Objects {
    public class BusinessConfigurationSystemConfigurationStateManager : SystemConfigurationStateManager {

        private BusinessConfigurationData _Data;

        public BusinessConfigurationSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            this.SystemConfigurationState.OpeConfig = this.Data.ToString();
        }

        public BusinessConfigurationData Data {
            get {
                if (_Data == null) {
                    _Data = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? BusinessConfigurationData.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Data == null) {
                        _Data = new BusinessConfigurationData();
                    }
                }
                return _Data;
            }
        }

        public override string Info {
            get {
                // Returns the stored OpeConfig text, which lags behind Data until Synchronize
                // runs.
                return this.SystemConfigurationState.OpeConfig;
            }
        }
    }
}
