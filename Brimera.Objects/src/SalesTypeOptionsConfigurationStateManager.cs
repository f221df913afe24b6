/*
 * Keeps a SalesTypeOptions object in step with the OpeConfig text of a SystemConfigurationState.
 * The getter parses that text on first read and caches it, and callers edit that instance.
 * Synchronize serializes it back into OpeConfig while clearing TechConfig. Info always returns
 * null.
 */
namespace Brimera.Objects
{
    public class SalesTypeOptionsConfigurationStateManager : SystemConfigurationStateManager
    {
        SalesTypeOptions _SalesTypeOptions;

        public SalesTypeOptionsConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = SalesTypeOptions.ToString();
        }

        public SalesTypeOptions SalesTypeOptions
        {
            get
            {
                if (_SalesTypeOptions == null)
                {
                    // An empty OpeConfig gives a constructor-built object, so its defaults apply,
                    // such as the 60-minute threshold and the visible guest count.
                    var salesTypeOptions = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : Brimera.Objects.SalesTypeOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (salesTypeOptions == null)
                    {
                        salesTypeOptions = new SalesTypeOptions();
                    }
                    _SalesTypeOptions = salesTypeOptions;
                }
                return _SalesTypeOptions;
            }
        }

        public override string Info
        {
            get => null;
        }
    }
}
