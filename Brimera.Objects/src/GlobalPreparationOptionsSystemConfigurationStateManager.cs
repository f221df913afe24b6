/*
 * Holds the global preparation-sending settings for one SystemConfigurationState: a peripheral in
 * TechConfig and PrintToPreparationOptions in OpeConfig. Both properties deserialize on first
 * access, cache the object, and fall back to new defaults when the string is empty or yields null.
 * Synchronize writes both back in their ToString forms. When active, Info shows only the fixed
 * Name text, not any connection detail.
 */
namespace Brimera.Objects
{
    public class GlobalPreparationOptionsSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        PosComPeripheric _Peripheric = null;
        PrintToPreparationOptions _Options = null;

        public GlobalPreparationOptionsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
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
                        // Only a freshly created peripheral takes its Name from the
                        // SystemConfigurationItem found by this state's item code; a deserialized
                        // one keeps the name it was stored with.
                        _Peripheric = new PosComPeripheric();
                        _Peripheric.Name = SystemConfigurationItem.GetByCode(this.SystemConfigurationState.SystemConfigurationItemCode).Name;
                    }
                }

                return _Peripheric;
            }
        }

        public PrintToPreparationOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = (!string.IsNullOrEmpty(this.SystemConfigurationState.OpeConfig) == true) ? PrintToPreparationOptions.Deserialize(this.SystemConfigurationState.OpeConfig) : null;
                    if (_Options == null)
                    {
                        _Options = new PrintToPreparationOptions();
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
                    return Name;
                }
                return null;
            }
        }

        /// <summary>
        /// A constant label, independent of the stored peripheral name.
        /// </summary>
        public string Name { get { return "OPTIONS ENVOIS PREPARATIONS"; } }

    }
}
