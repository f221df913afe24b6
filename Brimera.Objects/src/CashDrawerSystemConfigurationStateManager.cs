/*
 * Manages a cash drawer's configuration for one SystemConfigurationState: the connection details
 * are stored serialized in TechConfig and the drawer options in OpeConfig. Peripheric and Options
 * each load lazily, deserializing once and substituting a new default object when the string is
 * empty or gives null, and then keep returning the same cached instance. Synchronize serializes
 * both cached objects back, so it must follow any edits for them to reach the stored state. Info
 * turns the connection into a status line for active drawers.
 */
namespace Brimera.Objects
{
    public class CashDrawerSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        PosComPeripheric _Peripheric = null;
        CashDrawerOptions _Options = null;

        public CashDrawerSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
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
                    _Peripheric = (!string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) == true) ? PosComPeripheric.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (_Peripheric == null)
                    {
                        _Peripheric = new PosComPeripheric();
                    }
                }

                return _Peripheric;
            }
        }

        public CashDrawerOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? CashDrawerOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new CashDrawerOptions();
                    }
                }

                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (IsActive)
                {
                    // A TCP/IP drawer is shown by address and port, e.g. TcpIpPort 9100 appears as
                    // "ACTIVE A L'IP : <Ip>:9100"; any other drawer is shown by its serial port
                    // name.
                    if (Peripheric.IsTcpIpPeripheric)
                    {
                        return string.Format("ACTIVE A L'IP : {0}:{1}", Peripheric.Ip, Peripheric.TcpIpPort);
                    }
                    else
                    {
                        return string.Format("ACTIVE SUR PORT : {0}", Peripheric.PortName);
                    }
                }
                // Inactive drawers report null rather than an empty string.
                return null;
            }
        }

    }
}
