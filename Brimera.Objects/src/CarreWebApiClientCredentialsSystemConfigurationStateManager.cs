/*
 * Parses OpeConfig into a credentials object on the first access to Config, falling back to a new
 * instance when the string is empty or parsing yields null. Synchronize serializes that object
 * into OpeConfig and sets TechConfig to null. CancelChanges discards unsaved edits by dropping the
 * cached object, so a later read parses the stored text again.
 */
namespace Brimera.Objects
{
	/// <summary>
	/// Holds the in-progress <see cref="WebApiClientCredentialsConfig"/> while the system configuration is edited.
	/// </summary>
	public class CarreWebApiClientCredentialsSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		WebApiClientCredentialsConfig _Config;

		public CarreWebApiClientCredentialsSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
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

		public WebApiClientCredentialsConfig Config
		{
			get
			{
				if (_Config == null)
				{
					_Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : WebApiClientCredentialsConfig.Deserialize(SystemConfigurationState.OpeConfig);

					if (_Config == null)
					{
						_Config = new WebApiClientCredentialsConfig();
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
