/*
 * Caches the TimeTrackerConfigGeneral parsed from a SystemConfigurationState's OpeConfig.
 * Synchronize clears TechConfig and writes the cached object back as JSON, and CancelChanges drops
 * the cache so the next read reparses.
 */
namespace Brimera.Objects
{
    public class TimeTrackerSystemConfigurationManager : SystemConfigurationStateManager
    {
        TimeTrackerConfigGeneral _ConfigGeneral;

        public TimeTrackerSystemConfigurationManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {}

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = ConfigGeneral.ToString();
        }

        public void CancelChanges()
        {
            _ConfigGeneral = null;
        }

        public TimeTrackerConfigGeneral ConfigGeneral
        {
            get { 
                // No empty check is needed here, because Deserialize already returns a default
                // instance for empty text or a null result.
                return _ConfigGeneral ?? (_ConfigGeneral = TimeTrackerConfigGeneral.Deserialize(SystemConfigurationState.OpeConfig)); 
            }
        }

        public override string Info => null;
    }
}
