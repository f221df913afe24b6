/*
 * Keeps an editable CarreApiConfig for a configuration state. It is parsed lazily from OpeConfig
 * on first access and cached, written back as JSON by Synchronize with TechConfig cleared, and
 * dropped by CancelChanges so the next access reads the stored text again.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
	public class CarreApiSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		private CarreApiConfig _Config;

		public CarreApiSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
		{
		}

		public override void Synchronize()
		{
			SystemConfigurationState.TechConfig = null;
			SystemConfigurationState.OpeConfig = Config.ToString();
		}

		public void CancelChanges()
		{
			_Config = null;
		}

		/// <summary>
		/// Never returns null: an empty OpeConfig skips parsing, and a null parse result is
		/// replaced by a new config that uses the built-in server indexes.
		/// </summary>
		public CarreApiConfig Config
		{
			get
			{
				CarreApiSystemConfigurationStateManager carreApiSystemConfigurationStateManager = this;
				if (_Config == null)
				{
					CarreApiConfig config;
					if (string.IsNullOrEmpty(carreApiSystemConfigurationStateManager.SystemConfigurationState.OpeConfig))
					{
						config = null;
					}
					else
					{
						config = CarreApiConfig.Deserialize(carreApiSystemConfigurationStateManager.SystemConfigurationState.OpeConfig);
					}
					CarreApiConfig carreApiConfig = config;
					if (carreApiConfig == null)
					{
						carreApiConfig = new CarreApiConfig();
					}
					carreApiSystemConfigurationStateManager._Config = carreApiConfig;
				}
				return _Config;
			}
		}

		public override string Info
		{
			get
			{
				return null;
			}
		}
	}
}
