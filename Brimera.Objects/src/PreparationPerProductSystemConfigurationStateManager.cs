/*
 * Manages per-product preparation options for one SystemConfigurationState using OpeConfig alone.
 * Options deserializes the string on first access and caches the result, or starts from new
 * defaults if the string is empty or yields null. Synchronize clears TechConfig and writes the
 * options back as JSON through ToString. Info is always null.
 */
namespace Brimera.Objects
{
    public class PreparationPerProductSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        PreparationPerProductOptions _Options = null;

        public PreparationPerProductSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // TechConfig is not used for this item, so it is cleared on each sync.
            this.SystemConfigurationState.TechConfig = null;
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }
      
        public PreparationPerProductOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? PreparationPerProductOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new PreparationPerProductOptions();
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
