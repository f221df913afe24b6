/*
 * Keeps a cached ZenChefConfig in step with the OpeConfig text of a SystemConfigurationState.
 * Config parses that text on first read, and Synchronize writes the edited object back as JSON and
 * clears TechConfig. CancelChanges drops the cache, so unsynchronized edits are lost on the next
 * read.
 */
namespace Brimera.Objects
{
    public class ZenChefConfigurationStateManager : SystemConfigurationStateManager
    {
        public ZenChefConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public void CancelChanges()
        {
            _Config = null;
        }

        private ZenChefConfig _Config = null;
        public ZenChefConfig Config
        {
            get
            {
                return _Config ??=
                       (!string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                           ? ZenChefConfig.Deserialize(SystemConfigurationState.OpeConfig)
                           : null) ??
                       new ZenChefConfig();
            }
        }

        public override string Info
        {
            get { return null; }
        }
    }
}
