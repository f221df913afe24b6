/*
 * Wraps a BusinessEntityData kept in the state's OpeConfig. The Data getter builds the object
 * once, from OpeConfig when it is non-empty and otherwise as a new instance, and every later read
 * returns that same object.
 */
namespace Brimera.Objects {
    public class BusinessEntityDataSystemConfigurationStateManager : SystemConfigurationStateManager {

        private BusinessEntityData _Data;

        public BusinessEntityDataSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            // Overwrites OpeConfig with the cached Data, replacing whatever text was there.
            this.SystemConfigurationState.OpeConfig = this.Data.ToString();
        }

        public BusinessEntityData Data {
            get {
                if (_Data == null) {
                    _Data = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? BusinessEntityData.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Data == null) {
                        _Data = new BusinessEntityData();
                    }
                }
                return _Data;
            }
        }

        public override string Info {
            get {
                return this.SystemConfigurationState.OpeConfig;
            }
        }
    }
}
