/*
 * Keeps one customer account options object for a SystemConfigurationState, loaded on first read
 * from OpeConfig and cached. Synchronize writes its string form back to OpeConfig and sets
 * TechConfig to null. There is no CancelChanges, so unsynchronized edits stay in the cache for the
 * manager's lifetime.
 */
namespace Brimera.Objects
{
    public class CustomerAccountSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private CustomerAccountSystemOptions _CustomerAccountSystemOptions;

        public CustomerAccountSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            //TechConfig
            SystemConfigurationState.TechConfig = null;
            //OpeConfig
            SystemConfigurationState.OpeConfig = CustomerAccountSystemOptions.ToString();
        }

        public CustomerAccountSystemOptions CustomerAccountSystemOptions
        {
            get
            {
                if (_CustomerAccountSystemOptions == null)
                {
                    // Here CustomerAccountSystemOptions.Deserialize resolves to the type's static
                    // method, not to this property, because C# allows a member whose name matches
                    // its type to be used as either. Empty text or a null result falls back to a
                    // new instance.
                    _CustomerAccountSystemOptions = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : CustomerAccountSystemOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_CustomerAccountSystemOptions == null)
                    {
                        _CustomerAccountSystemOptions = new CustomerAccountSystemOptions();
                    }
                }
                return _CustomerAccountSystemOptions;
            }
        }

        public override string Info => null;
    }
}
