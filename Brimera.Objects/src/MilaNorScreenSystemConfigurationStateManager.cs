/*
 * Loads two editable objects from the stored state on demand: a peripheral description from
 * TechConfig and preparation-screen options from OpeConfig. Each stays cached until CancelChanges
 * clears both. Synchronize serializes both back, so it reads both properties and creates defaults
 * for any that are still empty.
 */
namespace Brimera.Objects
{
	public class MilaNorScreenSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		public MilaNorScreenSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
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
					_Peripheric = string.IsNullOrEmpty(SystemConfigurationState.TechConfig) ? null : PosComPeripheric.Deserialize(SystemConfigurationState.TechConfig);

					if (_Peripheric == null)
					{
						// A new peripheral takes the name of the configuration item looked up by
						// SystemConfigurationItemCode and is flagged as TCP/IP.
						_Peripheric = new PosComPeripheric();
						_Peripheric.Name = SystemConfigurationItem.GetByCode(SystemConfigurationState.SystemConfigurationItemCode).Name;
						_Peripheric.IsTcpIpPeripheric = true;
					}
				}
				return _Peripheric;
			}
		}
		private PosComPeripheric _Peripheric;

		public PreparationPrinterOrderScreenOptions Options
		{
			get
			{
				if (_Options == null)
				{
					_Options = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : PreparationPrinterOrderScreenOptions.Deserialize(SystemConfigurationState.OpeConfig);

					if (_Options == null)
					{
						// Default options show the print level and group neither lines nor
						// documents.
						_Options = new PreparationPrinterOrderScreenOptions();
						_Options.IsPrintLevelVisible = true;
						_Options.LineGroupMode = EPrintPreparationLineGroupMode.None;
						_Options.DocumentGroupMode = EPrintPreparationDocumentGroupMode.None;
					}
				}
				return _Options;
			}
		}
		private PreparationPrinterOrderScreenOptions _Options;

		public override string Info
		{
			get
			{
				return null;
			}
		}
	}
}
