/*
 * Pairs a SystemConfigurationState with a PosComPeripheric held in TechConfig and a TpeOptions
 * held in OpeConfig, each parsed once on first access and cached. Synchronize serializes both
 * back, so edits made through Peripheric or Options reach the state strings only when it runs.
 */
namespace Brimera.Objects
{
    public class TpeSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private PosComPeripheric _Peripheric;
        private TpeOptions _Options;

        public TpeSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public PosComPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    PosComPeripheric peripheric = !string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig)
                        ? PosComPeripheric.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (peripheric == null)
                    {
                        // A peripheral created from scratch takes the name of the configuration
                        // item found by SystemConfigurationItemCode. One loaded from JSON keeps
                        // its stored Name, even when that is empty.
                        peripheric = new PosComPeripheric();
                        peripheric.Name = SystemConfigurationItem.GetByCode(this.SystemConfigurationState.SystemConfigurationItemCode).Name;
                    }
                    _Peripheric = peripheric;
                }
                return _Peripheric;
            }
        }

        public TpeOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    TpeOptions tpeOptions = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig)
                        ? TpeOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (tpeOptions == null)
                    {
                        tpeOptions = new TpeOptions();
                    }
                    _Options = tpeOptions;
                }
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (this.IsActive)
                {
                    // Info names the peripheral's port only while active, and is otherwise null.
                    return string.Format("ACTIVE SUR PORT : {0}", this.Peripheric.PortName);
                }
                return null;
            }
        }

        public string Name
        {
            get
            {
                // Falls back to the configuration item's name when the peripheral's Name is null
                // or empty. This covers loaded JSON with a blank name, which the Peripheric getter
                // leaves as is.
                return string.IsNullOrEmpty(Peripheric.Name) ? SystemConfigurationItem.GetByCode(this.SystemConfigurationState.SystemConfigurationItemCode).Name : Peripheric.Name;
            }
        }
    }
}
