/*
 * Edits one configuration entry's peripheral connection and operating options as objects built
 * over its stored text. The Peripheric getter builds from TechConfig and the Options getter from
 * OpeConfig; each parses lazily and caches the result on first read. Synchronize writes both back
 * as their ToString text, and creates defaults first if they were never read. CancelChanges drops
 * the cached objects, so the next read parses the stored strings again and any unsynchronized
 * edits are lost.
 */
namespace Brimera.Objects
{
    public class PreparationPrinterOrderScreenSystemConfigurationStateManager : SystemConfigurationStateManager
    {
        /// <summary>
        /// Cached parse of TechConfig; null means it has not been loaded yet or was discarded by
        /// CancelChanges.
        /// </summary>
        private PosComPeripheric _Peripheric;
        private PreparationPrinterOrderScreenOptions _Options;

        public PreparationPrinterOrderScreenSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
            : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            SystemConfigurationState.TechConfig = Peripheric.ToString();
            SystemConfigurationState.OpeConfig = Options.ToString();
        }

        public void CancelChanges()
        {
            _Peripheric = null;
            _Options = null;
        }

        public PosComPeripheric Peripheric
        {
            get
            {
                if (_Peripheric == null)
                {
                    // Empty TechConfig, or a null result from deserializing it, falls through to a
                    // default peripheral.
                    PosComPeripheric peripheric
                        = string.IsNullOrEmpty(SystemConfigurationState.TechConfig) == false ? PosComPeripheric.Deserialize(SystemConfigurationState.TechConfig) : null;

                    if (peripheric == null)
                    {
                        // The default peripheral takes its name from the configuration item looked
                        // up by this state's item code and has IsTcpIpPeripheric set.
                        peripheric = new PosComPeripheric()
                        {
                            Name = SystemConfigurationItem.GetByCode(SystemConfigurationState.SystemConfigurationItemCode).Name,
                            IsTcpIpPeripheric = true,
                        };
                    }

                    _Peripheric = peripheric;
                }

                return _Peripheric;
            }
        }

        public PreparationPrinterOrderScreenOptions Options
        {
            get
            {
                if (_Options == null)
                {
                    _Options = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) == false
                        ? PreparationPrinterOrderScreenOptions.Deserialize(SystemConfigurationState.OpeConfig) : null;

                    if (_Options == null)
                    {
                        _Options = new PreparationPrinterOrderScreenOptions();
                    }
                }

                return _Options;
            }
        }

        public override string Info { get { return null; } }
    }
}
