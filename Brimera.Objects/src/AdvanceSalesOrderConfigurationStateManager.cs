/*
 * Keeps an AdvanceSalesOrderConfig object in step with the OpeConfig text of a
 * SystemConfigurationState. The property parses that text once, on first read, and caches the
 * result. Callers edit the cached object and then call Synchronize, which serializes it back into
 * OpeConfig and clears TechConfig.
 */
namespace Brimera.Objects
{
    public class AdvanceSalesOrderConfigurationStateManager : SystemConfigurationStateManager
    {
        AdvanceSalesOrderConfig _AdvanceSalesOrderConfig;

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = AdvanceSalesOrderConfig.ToString();
        }

        public override string Info => null;

        public AdvanceSalesOrderConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public AdvanceSalesOrderConfig AdvanceSalesOrderConfig
        {
            get
            {
                if (_AdvanceSalesOrderConfig == null)
                {
                    // An empty OpeConfig skips parsing, and a null parse result is replaced by a
                    // fresh default object below, so the getter never returns null.
                    var automationStatesConfig = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : Brimera.Objects.AdvanceSalesOrderConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (automationStatesConfig == null)
                    {
                        automationStatesConfig = new AdvanceSalesOrderConfig();
                    }

                    _AdvanceSalesOrderConfig = automationStatesConfig;
                }
                return _AdvanceSalesOrderConfig;
            }
        }
    }
}
