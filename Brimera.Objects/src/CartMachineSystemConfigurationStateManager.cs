/*
 * Keeps one cart-machine configuration object in memory for a SystemConfigurationState. It is
 * loaded lazily from the stored OpeConfig string and written back on Synchronize, which also sets
 * TechConfig to null. CancelChanges drops the cached object, so the next read of Config rebuilds
 * it from the last stored string and discards unsynchronized edits.
 */
namespace Brimera.Objects
{
    public class CartMachineSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        private CartMachineConfig _Config;

        public CartMachineSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            //TechConfig
            SystemConfigurationState.TechConfig = null;
            //OpeConfig
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        public CartMachineConfig Config
        {
            get
            {
                if (_Config == null)
                {
                    // An empty or null stored string skips deserialization. A null result from
                    // either branch falls through to a fresh default object, so Config is never
                    // null.
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : CartMachineConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                    {
                        _Config = new CartMachineConfig();
                    }
                }
                return _Config;
            }
        }

        public override string Info => null;
    }
}
