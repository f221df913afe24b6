/*
 * Keeps MapOptions in step with the OpeConfig text of a SystemConfigurationState. The getter
 * parses OpeConfig on first read and caches the object; Synchronize writes the cached object back
 * as JSON and clears TechConfig.
 */
namespace Brimera.Objects
{
    public class MapConfigurationStateManager : SystemConfigurationStateManager
    {
        MapOptions _MapOptions;

        public MapConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = null;
            SystemConfigurationState.OpeConfig = MapOptions.ToString();
        }

        public MapOptions MapOptions
        {
            get
            {
                if (_MapOptions == null)
                {
                    // This parse happens only once, so later changes made directly to OpeConfig
                    // are not picked up by the cached instance.
                    var MapOptions = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : Brimera.Objects.MapOptions.Deserialize(SystemConfigurationState.OpeConfig);
                    if (MapOptions == null)
                    {
                        MapOptions = new MapOptions();
                    }
                    _MapOptions = MapOptions;
                }
                return _MapOptions;
            }
        }

        public override string Info
        {
            get => null;
        }
    }
}
