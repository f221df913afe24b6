/*
 * Binds the OpeConfig text of a SystemConfigurationState to an InventoryData: Data deserializes it
 * once on first read, or starts empty, and later reads return the same cached object. Synchronize
 * writes that object back as JSON, so edits made through AddInventoryDate or RemoveInventoryDate
 * persist only after it runs.
 */
namespace Brimera.Objects
{
    public class InventoryStateManager : SystemConfigurationStateManager
    {
        private InventoryData _Data;

        public InventoryStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }
        public override void Synchronize()
        {
            SystemConfigurationState.OpeConfig = Data.ToString();
        }

        public InventoryData Data
        {
            get
            {
                if (_Data == null)
                {
                    var data = !string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? InventoryData.Deserialize(SystemConfigurationState.OpeConfig) : null;
                    if (data == null)
                        data = new InventoryData();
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
