/*
 * Caches the settings parsed from OpeConfig the first time Config is read, falling back to a new
 * default object. Synchronize writes them back as JSON without touching TechConfig. CancelChanges
 * clears the cache, discarding unsaved edits until the next read parses the stored value again.
 */
namespace Brimera.Objects
{
	/// <summary>
	/// Holds the in-progress <see cref="ZalneRexConfig"/> while the system configuration is edited.
	/// </summary>
	public class ZalneRexSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		ZalneRexConfig _Config;

		public ZalneRexSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
			: base(systemConfigurationState)
		{
		}

		public override void Synchronize()
		{
			SystemConfigurationState.OpeConfig = Config.ToString();
		}

		public void CancelChanges()
		{
			_Config = null;
		}

		public ZalneRexConfig Config
		{
			get
			{
				if (_Config == null)
				{
					_Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : ZalneRexConfig.Deserialize(SystemConfigurationState.OpeConfig);

					if (_Config == null)
					{
						_Config = new ZalneRexConfig();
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
