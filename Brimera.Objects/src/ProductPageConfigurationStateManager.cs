/*
 * Keeps product page options for one SystemConfigurationState in OpeConfig. ProductPageOptions
 * deserializes that string on first access and caches it, or creates new defaults when the string
 * is empty or yields null. Synchronize clears TechConfig and stores the cached options in their
 * ToString form. Info is always null.
 */
namespace Brimera.Objects
{
    public class ProductPageConfigurationStateManager : SystemConfigurationStateManager
    {
        ProductPageOptions _ProductPageOptions = null;

        public ProductPageConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            this.SystemConfigurationState.TechConfig = null;
            this.SystemConfigurationState.OpeConfig = this.ProductPageOptions.ToString();
        }

        public ProductPageOptions ProductPageOptions
        {
            get
            {
                if (_ProductPageOptions == null)
                {
                    // Inside this getter, ProductPageOptions.Deserialize binds to the type's
                    // static method, not to this property of the same name.
                    _ProductPageOptions = (string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == false) ? ProductPageOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_ProductPageOptions == null)
                    {
                        _ProductPageOptions = new ProductPageOptions();
                    }
                }

                return _ProductPageOptions;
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
