/*
 * Manages a printer setting with two cached parts: a PosComPeripheric parsed from TechConfig and
 * PrintReceiptOptions parsed from OpeConfig, each created fresh when its field is empty or parsing
 * gives null. Synchronize writes both back, Info builds a status line from IsActive and the
 * connection kind, and IsPrintedByServer and Name expose peripheral values.
 */
namespace Brimera.Objects {
    public class ReceiptPrinterSystemConfigurationStateManager : SystemConfigurationStateManager {

        private PosComPeripheric _Peripheric;
        public PosComPeripheric Peripheric {
            get {
                if (_Peripheric == null) {
                    _Peripheric = !string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) ?
                        PosComPeripheric.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (_Peripheric == null) {
                        _Peripheric = new PosComPeripheric();
                        // A new peripheral is named after the SystemConfigurationItem whose code
                        // matches this state, so a freshly created one still has a display name.
                        _Peripheric.Name = SystemConfigurationItem.GetByCode(this.SystemConfigurationState.SystemConfigurationItemCode).Name;
                    }
                }
                return _Peripheric;
            }
        }

        private PrintReceiptOptions _Options;
        public PrintReceiptOptions Options {
            get {
                if (_Options == null) {
                    _Options = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) ? PrintReceiptOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null) {
                        _Options = new PrintReceiptOptions();
                    }
                }
                return _Options;
            }
        }

        public ReceiptPrinterSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState) {
        }

        public override void Synchronize() {
            this.SystemConfigurationState.TechConfig = this.Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = this.Options.ToString();
        }

        public override string Info
        {
            get {
                if (IsActive) {
                    // Server printing is reported before connection details; otherwise a TCP/IP
                    // peripheral reports its Ip and TcpIpPort and any other reports PortName.
                    // Inactive gives null.
                    if (Peripheric.IsPrintedByServer) {
                        return string.Format("IMPRESSION SERVEUR");
                    }
                    else if (Peripheric.IsTcpIpPeripheric) {
                        return string.Format("ACTIVE A L'IP : {0}:{1}", Peripheric.Ip, Peripheric.TcpIpPort);
                    } else {
                        return string.Format("ACTIVE SUR PORT : {0}", Peripheric.PortName);
                    }
                } else {
                    return null;
                }
            }
        }

        public bool IsPrintedByServer {
            get { return this.Peripheric.IsPrintedByServer; }
            set {
                // Same value returns early, so no notifications are raised.
                if (this.Peripheric.IsPrintedByServer == value) {
                    return;
                }

                this.Peripheric.IsPrintedByServer = value;

                // Info's first active branch reads this flag, so its text can change; IsActive is
                // announced as well.
                NotifyPropertyChanged("IsActive");
                NotifyPropertyChanged("Info");
            }
        }

        public string Name {
            get {
                // Falls back to ReceiptPrinter1's name when the peripheral name is null or empty,
                // as with a stored or edited peripheral that has no name.
                if (!(string.IsNullOrEmpty(Peripheric.Name))) {
                    return Peripheric.Name;
                } else {
                    return SystemConfigurationItem.ReceiptPrinter1.Name;
                }
            }
        }
    }
}
