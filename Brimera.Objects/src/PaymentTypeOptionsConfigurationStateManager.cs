/*
 * Persists a PaymentTypeOptions object as JSON in the state's OpeConfig. The PaymentTypeOptions
 * getter parses OpeConfig once and caches the object, using a new default instance when OpeConfig
 * is empty or the parse gives null.
 */
namespace Brimera.Objects {
    public class PaymentTypeOptionsConfigurationStateManager : SystemConfigurationStateManager {

        private PaymentTypeOptions _PaymentTypeOptions;

        public PaymentTypeOptionsConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            // TechConfig is cleared to null on every save, so only OpeConfig carries this
            // configuration.
            this.SystemConfigurationState.TechConfig = null;
            this.SystemConfigurationState.OpeConfig = this.PaymentTypeOptions.ToString();
        }

        public PaymentTypeOptions PaymentTypeOptions {
            get {
                if (_PaymentTypeOptions == null) {
                    _PaymentTypeOptions = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? Brimera.Objects.PaymentTypeOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_PaymentTypeOptions == null) {
                        _PaymentTypeOptions = new PaymentTypeOptions();
                    }
                }
                return _PaymentTypeOptions;
            }
        }

        public override string Info {
            get {
                // No status text is produced for this item.
                return null;
            }
        }
    }
}
