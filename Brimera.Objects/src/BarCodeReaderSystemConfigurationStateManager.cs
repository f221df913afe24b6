/*
 * Keeps a bar code reader's settings for one SystemConfigurationState as two typed objects: the
 * peripheral connection, read from TechConfig, and the reader options, read from OpeConfig. Each
 * property deserializes its string on first access and caches the result. If the string is empty
 * or deserialization yields nothing, the property falls back to a new default object. Callers edit
 * the cached objects and then call Synchronize, which serializes both back through ToString; until
 * then the state does not see the edits.
 */
namespace Brimera.Objects
{
    public class BarCodeReaderSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        PosComPeripheric _Peripheric = null;
        BarCodeReaderOptions _Options = null;

        public BarCodeReaderSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Going through the properties rather than the fields means a part that was never
            // loaded is created here, so empty settings are written back as serialized defaults.
            this.SystemConfigurationState.TechConfig = Peripheric.ToString();
            this.SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public PosComPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    _Peripheric = (!string.IsNullOrEmpty(this.SystemConfigurationState.TechConfig) == true) ? PosComPeripheric.Deserialize(this.SystemConfigurationState.TechConfig) : null;
                    if (_Peripheric == null)
                    {
                        _Peripheric = new PosComPeripheric();
                    }
                }

                return _Peripheric;
            }
        }

        public BarCodeReaderOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? BarCodeReaderOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new BarCodeReaderOptions();
                    }
                }

                return _Options;
            }
        }

        public override string Info
        {
            get
            {
                if (IsActive)
                {
                    return string.Format("ACTIVE : {0}", Peripheric.PortName);
                }
                return null;
            }
        }
    }
}
