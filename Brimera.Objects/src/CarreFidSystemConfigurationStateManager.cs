/*
 * Keeps a lazily loaded copy of the settings parsed from OpeConfig for editing. Synchronize writes
 * it back as JSON and clears TechConfig. CancelChanges drops the copy, so the next read parses the
 * stored string again.
 */
namespace Brimera.Objects
{
	public class CarreFidSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		CarreFidConfig _Config;

		public CarreFidSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
			: base(systemConfigurationState)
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

		public CarreFidConfig Config
		{
			get
			{
				if (_Config == null)
				{
					_Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : CarreFidConfig.Deserialize(SystemConfigurationState.OpeConfig);

					if (_Config == null)
					{
						_Config = new CarreFidConfig();
					}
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
