/*
 * Binds the OpeConfig text of a SystemConfigurationState to a SharedWorkingData object, parsing it
 * once on first access to Data and caching it, or starting with an empty object when the text is
 * empty. Synchronize serializes the cached object back, so changes made through Data are stored
 * only after it is called; Info gives "ACTIVE" or null depending on IsActive.
 */
namespace Brimera.Objects
{
    public class SharedWorkingDataConfigurationStateManager : SystemConfigurationStateManager
    {
        private SharedWorkingData _Data;

        public SharedWorkingDataConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Data.ToString();
        }

        public SharedWorkingData Data
        {
            get
            {
                if (_Data == null)
                {
                    var data = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? SharedWorkingData.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (data == null)
                        data = new SharedWorkingData();
                    _Data = data;
                }
                return _Data;
            }
        }

        public override string Info
        {
            get
            {
                if (IsActive)
                    return $"ACTIVE";
                else
                    return null;
            }
        }
    }
}
