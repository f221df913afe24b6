/*
 * Keeps product bar code options for one SystemConfigurationState in OpeConfig only. The Options
 * property deserializes once and caches the result, substituting new defaults when the string is
 * empty or yields null. Synchronize sets TechConfig to null and serializes the cached options
 * back. Info is always null, so no status text is shown.
 */
namespace Brimera.Objects
{
    public class ProductBarCodeConfigurationStateManager : SystemConfigurationStateManager
    {
        ProductBarCodeOptions _Options = null;

        public ProductBarCodeConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = null;
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public ProductBarCodeOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    // Once this cache is filled, later changes to OpeConfig are not picked up.
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? ProductBarCodeOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new ProductBarCodeOptions();
                    }
                }

                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                return null;
            }
        }
    }
}
