/*
 * Caches the settings parsed from OpeConfig on first access, or a default object when the string
 * is empty or parsing yields null. CancelChanges drops the cache, so the stored string is read
 * again.
 */
namespace Brimera.Objects
{
	/// <summary>
	/// Holds the in-progress <see cref="RenriLiaPlusConfig"/> while the system configuration is edited.
	/// </summary>
	public class RenriLiaPlusSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		RenriLiaPlusConfig _RenriLiaPlusConfig;

		public RenriLiaPlusSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
			: base(systemConfigurationState)
		{
		}

		public override void Synchronize()
		{
			// Only OpeConfig is written here; TechConfig keeps whatever it already held.
			SystemConfigurationState.OpeConfig = RenriLiaPlusConfig.ToString();
		}

		public void CancelChanges()
		{
			_RenriLiaPlusConfig = null;
		}

		public RenriLiaPlusConfig RenriLiaPlusConfig
		{
			get
			{
				if (_RenriLiaPlusConfig == null)
				{
					// The type name is qualified with the namespace because the property shares
					// that name, which makes this call reach the class's static Deserialize.
					_RenriLiaPlusConfig = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : Objects.RenriLiaPlusConfig.Deserialize(SystemConfigurationState.OpeConfig);

					if (_RenriLiaPlusConfig == null)
					{
						_RenriLiaPlusConfig = new RenriLiaPlusConfig();
					}
				}

				return _RenriLiaPlusConfig;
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
