/*
 * Exposes the default sales type name as the raw OpeConfig string of a SystemConfigurationState,
 * with no JSON wrapping; the setter writes straight into the state, so Synchronize has nothing to
 * copy.
 */
namespace Brimera.Objects
{
    public class DefaultSalesTypeSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        public DefaultSalesTypeSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {

        }

        public override string Info
        {
            get => SystemConfigurationState.OpeConfig;
        }

        public string DefaultSalesTypeName
        {
            get => SystemConfigurationState.OpeConfig;
            set
            {
                // Assigning the same name again changes nothing and sends no notification.
                if (SystemConfigurationState.OpeConfig != value)
                {
                    SystemConfigurationState.OpeConfig = value;
                    NotifyPropertyChanged(nameof(DefaultSalesTypeName));
                }
            }
        }
    }
}
