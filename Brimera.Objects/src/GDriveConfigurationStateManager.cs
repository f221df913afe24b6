/*
 * Binds a SystemConfigurationState to two lazily parsed objects: ConnectionGData read from
 * TechConfig and GDataOptions read from OpeConfig. Each is deserialized on first read and cached.
 * A default instance replaces it when the stored text is empty or deserializes to null.
 * Synchronize serializes both back into their strings.
 */
namespace Brimera.Objects
{
    public class GDriveConfigurationStateManager : SystemConfigurationStateManager
    {
        private ConnectionGData _ConnectionGData;

        private GDataOptions _Options;

        public GDriveConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Reading ConnectionGData and Options here creates defaults when nothing was loaded.
            // So Synchronize works on a fresh state too, writing default objects back.
            this.SystemConfigurationState.TechConfig = this.ConnectionGData.ToString();
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public ConnectionGData ConnectionGData
        {
            get
            {
                // After the first read, later edits to TechConfig are ignored until a new manager
                // is built.
                if (_ConnectionGData == null)
                {
                    ConnectionGData connectionGData = !string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig)
                        ? ConnectionGData.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (connectionGData == null)
                    {
                        connectionGData = new ConnectionGData();
                    }
                    _ConnectionGData = connectionGData;
                }
                return _ConnectionGData;
            }
        }

        public GDataOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    GDataOptions gDataOptions = !string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig)
                        ? GDataOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (gDataOptions == null)
                    {
                        gDataOptions = new GDataOptions();
                    }
                    _Options = gDataOptions;
                }
                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (this.IsActive)
                {
                    // When active, Info shows the connection's Mail, which may be null or empty.
                    // Otherwise it is null.
                    return string.Format("COMPTE : {0}", ConnectionGData.Mail);
                }
                return null;
            }
        }
    }
}
