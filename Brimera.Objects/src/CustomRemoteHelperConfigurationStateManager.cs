/*
 * Stores a RemoteHelperExecutable in the state's TechConfig field rather than OpeConfig.
 * ExecutableConfiguration parses TechConfig on first access and caches the result, with a new
 * instance when TechConfig is empty or the parse gives null; Synchronize writes it back to
 * TechConfig.
 */
namespace Brimera.Objects
{
    public class CustomRemoteHelperConfigurationStateManager : SystemConfigurationStateManager
    {
        private RemoteHelperExecutable _RemoteHelperExecutable;

        public CustomRemoteHelperConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public RemoteHelperExecutable ExecutableConfiguration
        {
            get
            {
                if (_RemoteHelperExecutable == null)
                {
                    _RemoteHelperExecutable = !string.IsNullOrEmpty(SystemConfigurationState.TechConfig) ? RemoteHelperExecutable.Deserialize(SystemConfigurationState.TechConfig) : null;
                    if (_RemoteHelperExecutable == null)
                    {
                        _RemoteHelperExecutable = new RemoteHelperExecutable();
                    }
                }
                return _RemoteHelperExecutable;
            }
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = ExecutableConfiguration.ToString();
        }

        /// <summary>
        /// Info returns this manager's own ToString rather than the stored TechConfig text.
        /// </summary>
        public override string Info => ToString();
    }
}
