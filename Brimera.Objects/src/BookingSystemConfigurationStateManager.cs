/*
 * Loads a BookingConfig lazily from OpeConfig and caches it. Synchronize stores its JSON back and
 * clears TechConfig, and CancelChanges drops the cached copy so the stored text is parsed again on
 * the next access.
 */
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
	public class BookingSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		private BookingConfig _Config;

		public BookingSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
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
		/// Falls back to a new BookingConfig when OpeConfig is empty or parsing returns null; in
		/// that case IsConfigOk is false.
		/// </summary>
		public BookingConfig Config
		{
			get
			{
				BookingSystemConfigurationStateManager bookingSystemConfigurationStateManager = this;
				if (_Config == null)
				{
					BookingConfig config;
					if (string.IsNullOrEmpty(bookingSystemConfigurationStateManager.SystemConfigurationState.OpeConfig))
					{
						config = null;
					}
					else
					{
						config = BookingConfig.Deserialize(bookingSystemConfigurationStateManager.SystemConfigurationState.OpeConfig);
					}
					BookingConfig bookingConfig = config;
					if (bookingConfig == null)
					{
						bookingConfig = new BookingConfig();
					}
					bookingSystemConfigurationStateManager._Config = bookingConfig;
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
