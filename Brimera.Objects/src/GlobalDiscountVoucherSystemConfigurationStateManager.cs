/*
 * Adapts one SystemConfigurationState record to the voucher feature: the peripheral settings live
 * as JSON in TechConfig and the voucher options live in OpeConfig. Both properties parse their
 * text lazily on first read and cache the result, falling back to a fresh default object when the
 * text is empty or parsing yields null. Synchronize serializes both cached objects back into the
 * record, so callers edit the cached objects and then call Synchronize; edits never reach the
 * record otherwise.
 */
namespace Brimera.Objects
{
    public class GlobalDiscountVoucherSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private PosComPeripheric _Peripheric;
        private GlobalDiscountVoucherOptions _Options;

        public GlobalDiscountVoucherSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = Peripheric.ToString();
            SystemConfigurationState.OpeConfig = Options.ToString();
        }


        public PosComPeripheric Peripheric
        {
            get
            {
                // Once an object is cached, later changes to TechConfig are not re-read by this
                // manager.
                if (_Peripheric == null)
                {
                    var peripheric = !string.IsNullOrEmpty(SystemConfigurationState.TechConfig) ? PosComPeripheric.Deserialize(SystemConfigurationState.TechConfig) : null;
                    if (peripheric == null)
                        peripheric = new PosComPeripheric();
                    _Peripheric = peripheric;
                }
                return _Peripheric;
            }
        }
        public GlobalDiscountVoucherOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    var options = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? GlobalDiscountVoucherOptions.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (options == null)
                        options = new GlobalDiscountVoucherOptions();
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
                    return $"ACTIVE";
                else
                    return null;
            }
        }
    }
}
