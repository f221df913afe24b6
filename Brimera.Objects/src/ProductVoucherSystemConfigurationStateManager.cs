/*
 * Exposes a configuration entry's OpeConfig text as a cached ProductVoucherOptions object. The
 * object is parsed on first read, or defaulted when the text is empty or parses to null.
 * Synchronize writes the options' ToString text back to OpeConfig only and leaves TechConfig
 * unchanged. No member resets the cache, so edits stay in memory until they are synchronized or
 * the manager is discarded.
 */
namespace Brimera.Objects
{
    public class ProductVoucherSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private ProductVoucherOptions _Options;

        public ProductVoucherSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public ProductVoucherOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) == false
                        ? ProductVoucherOptions.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (_Options == null)
                    {
                        _Options = new ProductVoucherOptions();
                    }
                }

                return _Options;
            }
        }

        public override string Info { get { return null; } }
    }
}
