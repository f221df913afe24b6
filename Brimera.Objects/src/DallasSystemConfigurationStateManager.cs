/*
 * Holds two independently cached objects for one state: a PosComPeripheric parsed from TechConfig
 * and DallasSystemOptions parsed from OpeConfig. Each is built on first read and falls back to a
 * new instance when its field is empty or parsing gives null. Synchronize writes both back to
 * their fields, and Info turns IsActive, the options and the port name into a status label.
 */
namespace Brimera.Objects {
    public class DallasSystemConfigurationStateManager : SystemConfigurationStateManager {

        private PosComPeripheric _Peripheric;
        public PosComPeripheric Peripheric {
            get {
                if (_Peripheric == null) {
                    // Only TechConfig feeds the peripheral; OpeConfig is never consulted here.
                    _Peripheric = !string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) ?
                        PosComPeripheric.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (_Peripheric == null) {
                        _Peripheric = new PosComPeripheric();
                    }
                }
                return _Peripheric;
            }
        }

        private DallasSystemOptions _Options;
        public DallasSystemOptions Options {
            get {
                if (_Options == null) {
                    _Options = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? DallasSystemOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null) {
                        _Options = new DallasSystemOptions();
                    }
                }
                return _Options;
            }
        }

        public DallasSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            this.SystemConfigurationState.TechConfig = this.Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = this.Options.ToString();
        }

        public override string Info {
            get {
                if (IsActive) {
                    // Keyboard mode is checked before the port, so a set PortName is not reported
                    // while keyboard mode is on.
                    if (Options.IsKeyboardMode) {
                        return string.Format("MODE CLAVIER");
                    }
                    else if (!string.IsNullOrWhiteSpace(Peripheric.PortName)) {
                        return string.Format("SUR PORT COM: {0}", Peripheric.PortName);
                    } else {
                        return string.Format("NON PARAMETRE");
                    }
                }
                return string.Format("NON ACTIF");
            }
        }
    }
}
