/*
 * Ties two objects to one SystemConfigurationState: a PosComPeripheric parsed from TechConfig and
 * a StepVoucherOptions parsed from OpeConfig. Each is built lazily on first read and cached, and
 * is replaced by a fresh default when the text is empty or parsing yields null. Synchronize writes
 * both back through their ToString results. Info returns ACTIVE while IsActive is true, otherwise
 * null.
 */
namespace Brimera.Objects
{
    public class StepVoucherSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        PosComPeripheric _Peripheric;
        StepVoucherOptions _Options;

        public StepVoucherSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Both getters run here, so a call before any access parses the stored text and writes
            // it straight back through ToString.
            SystemConfigurationState.TechConfig = Peripheric.ToString();
            SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public PosComPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    // TechConfig is the source here; if it is empty at first access, the
                    // peripheric falls back to a new default object.
                    var pos = string.IsNullOrEmpty(SystemConfigurationState.TechConfig) ? null : PosComPeripheric.Deserialize(SystemConfigurationState.TechConfig);
                    if (pos == null)
                    {
                        pos = new PosComPeripheric();
                    }
                    _Peripheric = pos;
                }
                return _Peripheric;
            }
        }

        public StepVoucherOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    var options = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : StepVoucherOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (options == null)
                    {
                        options = new StepVoucherOptions();
                    }
                    _Options = options;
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
                    return $"ACTIVE";
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
