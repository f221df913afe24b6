/*
 * Keeps two lazily loaded objects for one cash automate SystemConfigurationState: peripheral
 * connection settings parsed from TechConfig, and operating options parsed from OpeConfig.
 * Synchronize calls both getters, so an object never read is loaded from its stored string, or
 * built as a default, and then written back through ToString. There is no CancelChanges, so once
 * loaded, the cached objects stay for the manager's lifetime.
 */
namespace Brimera.Objects
{
    public class CashAutomateSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private PosComPeripheric _Peripheric;
        private CashAutomateOptions _Options;

        public CashAutomateSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            //TechConfig
            SystemConfigurationState.TechConfig = Peripheric.ToString();
            //OpeConfig
            SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public PosComPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    _Peripheric = string.IsNullOrEmpty(SystemConfigurationState.TechConfig) ? null : PosComPeripheric.Deserialize(SystemConfigurationState.TechConfig);
                    if (_Peripheric == null)
                    {
                        _Peripheric = new PosComPeripheric();
                        _Peripheric.Name = SystemConfigurationItem.GetByCode(SystemConfigurationState.SystemConfigurationItemCode).Name;
                        _Peripheric.Ip = "127.0.0.1";
                        _Peripheric.TcpIpPort = 1714;
                    }
                }
                return _Peripheric;
            }
        }

        public CashAutomateOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    // Same fallback as Peripheric; a new object here carries the
                    // CashAutomateOptions constructor defaults.
                    _Options = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : CashAutomateOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Options == null)
                    {
                        _Options = new CashAutomateOptions();
                    }
                }
                return _Options;
            }
        }

        public override string Info => null;
    }
}
