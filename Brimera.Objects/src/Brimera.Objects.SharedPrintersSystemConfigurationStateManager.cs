/*
 * Caches the SharedPrinters parsed from a SystemConfigurationState's OpeConfig; Synchronize writes
 * it back, and CancelChanges drops the cache so the next read reparses OpeConfig.
 */
namespace Brimera.Objects
{
    public class SharedPrintersSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        SharedPrinters _SharedPrinters;

        public SharedPrintersSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {

        }

        public override void Synchronize()
        {
            // TechConfig is cleared on every save, so this configuration keeps its data only in
            // OpeConfig.
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = SharedPrinters.ToString();
        }

        public void CancelChanges()
        {
            _SharedPrinters = null;
        }

        public SharedPrinters SharedPrinters
        {
            get
            {
                // An empty OpeConfig and a null parse result both fall back to the six default
                // slots.
                return _SharedPrinters ?? (_SharedPrinters = (string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : SharedPrinters.Deserialize(SystemConfigurationState.OpeConfig)) ?? new SharedPrinters());
            }
        }

        public override string Info => null;
    }
}
