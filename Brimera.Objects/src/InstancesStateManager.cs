/*
 * Wraps a SystemConfigurationState whose OpeConfig holds the JSON of an InstancesData. Data parses
 * that text on first access and caches it, creating an empty object when the text is empty, and
 * Synchronize writes the cached object back as JSON.
 */
namespace Brimera.Objects
{
    public class InstancesStateManager : SystemConfigurationStateManager
    {
        private InstancesData _Data;

        public InstancesStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Data.ToString();
        }

        public InstancesData Data
        {
            get
            {
                if (_Data == null)
                {
                    var data = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? InstancesData.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (data == null)
                        data = new InstancesData();
                    _Data = data;
                }
                return _Data;
            }
        }

        public override string Info
        {
            get
            {
                // Reports "ACTIVE" when the inherited IsActive flag is set and null otherwise.
                if (IsActive)
                    return $"ACTIVE";
                else
                    return null;
            }
        }
    }
}
