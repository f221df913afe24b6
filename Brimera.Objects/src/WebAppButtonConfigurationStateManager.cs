/*
 * Keeps a cached WebAppButtonConfig in step with the OpeConfig text of a SystemConfigurationState.
 * Config parses that text once and caches it, and edits stay in memory until Synchronize writes
 * the object back as JSON and clears TechConfig. CancelChanges drops the cache so the next read
 * parses what was last stored. An empty OpeConfig yields a fresh default button.
 */
namespace Brimera.Objects
{
    /// <summary>
    /// État de configuration du bouton applicatif web WebApp.
    /// </summary>
    public class WebAppButtonConfigurationStateManager : SystemConfigurationStateManager
    {
        public WebAppButtonConfigurationStateManager(SystemConfigurationState systemConfigurationState)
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

        private WebAppButtonConfig _Config = null;
        public WebAppButtonConfig Config
        {
            get
            {
                return _Config ??=
                       (!string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                           ? WebAppButtonConfig.Deserialize(SystemConfigurationState.OpeConfig)
                           : null) ??
                       new WebAppButtonConfig();
            }
        }

        public override string Info
        {
            get { return null; }
        }
    }
}
