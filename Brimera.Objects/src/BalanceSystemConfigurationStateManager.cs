/*
 * Splits scale configuration across the two slots of the configuration state: the port settings
 * (PosComPeripheric) go in TechConfig and BalanceOptions go in OpeConfig. Each part is parsed
 * lazily on first access and cached. Synchronize serializes both back, which also forces any part
 * not yet loaded to be built from its stored text or from defaults.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
	public class BalanceSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		private PosComPeripheric _Peripheric;
		private BalanceOptions _Options;

		public BalanceSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
		{
		}

		public override void Synchronize()
		{
			SystemConfigurationState.TechConfig = Peripheric.ToString();
			SystemConfigurationState.OpeConfig = Options.ToString();
		}

		/// <summary>
		/// An empty TechConfig or a null parse result yields a new PosComPeripheric, so this never
		/// returns null. This manager has no CancelChanges, so cached edits remain until the
		/// manager itself is discarded.
		/// </summary>
		public PosComPeripheric Peripheric
		{
			get
			{
				BalanceSystemConfigurationStateManager balanceSystemConfigurationStateManager = this;
				if (_Peripheric == null)
				{
					PosComPeripheric posComPeripheric;
					if (string.IsNullOrEmpty(balanceSystemConfigurationStateManager.SystemConfigurationState.TechConfig))
					{
						posComPeripheric = null;
					}
					else
					{
						posComPeripheric = PosComPeripheric.Deserialize(balanceSystemConfigurationStateManager.SystemConfigurationState.TechConfig);
					}
					PosComPeripheric posComPeripheric2 = posComPeripheric;
					if (posComPeripheric2 == null)
					{
						posComPeripheric2 = new PosComPeripheric();
					}
					balanceSystemConfigurationStateManager._Peripheric = posComPeripheric2;
				}
				return _Peripheric;
			}
		}

		public BalanceOptions Options
		{
			get
			{
				BalanceSystemConfigurationStateManager balanceSystemConfigurationStateManager = this;
				if (_Options == null)
				{
					BalanceOptions options;
					if (string.IsNullOrEmpty(balanceSystemConfigurationStateManager.SystemConfigurationState.OpeConfig))
					{
						options = null;
					}
					else
					{
						options = BalanceOptions.Deserialize(balanceSystemConfigurationStateManager.SystemConfigurationState.OpeConfig);
					}
					BalanceOptions balanceOptions = options;
					if (balanceOptions == null)
					{
						balanceOptions = new BalanceOptions();
					}
					balanceSystemConfigurationStateManager._Options = balanceOptions;
				}
				return _Options;
			}
		}

		/// <summary>
		/// Reports the port only when the inherited IsActive flag is set, as "ACTIVE : " followed
		/// by PortName; reading Peripheric here can trigger its lazy load.
		/// </summary>
		public override string Info
		{
			get
			{
				if (!IsActive)
				{
					return null;
				}
				return string.Format("ACTIVE : {0}", Peripheric.PortName);
			}
		}
	}
}
