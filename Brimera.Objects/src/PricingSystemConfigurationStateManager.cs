/*
 * Exposes a configuration entry's OpeConfig text as a cached PricingOptions object, parsed on
 * first read and written back as JSON by Synchronize. TechConfig is left untouched. No member
 * drops the cache, so the options read first stay in use for the manager's lifetime.
 */
namespace Brimera.Objects
{
    public class PricingSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private PricingOptions _PricingOptions;

        public PricingSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = PricingOptions.ToString();
        }

        public PricingOptions PricingOptions
        {
            get
            {
                if (_PricingOptions == null)
                {
                    // This empty check matters because PricingOptions.Deserialize does not test
                    // for empty text itself.
                    PricingOptions pricingOptions =
                         string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) == false ? Brimera.Objects.PricingOptions.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (pricingOptions == null)
                    {
                        pricingOptions = new PricingOptions();
                    }

                    _PricingOptions = pricingOptions;
                }

                return _PricingOptions;
            }
        }

        public override string Info { get { return null; } }
    }
}
