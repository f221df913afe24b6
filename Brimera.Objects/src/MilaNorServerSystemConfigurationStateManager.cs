/*
 * Caches the server settings parsed from OpeConfig on the first read of ServerConfig, or a default
 * object when the string is empty or parsing gives null. Synchronize writes the object back to
 * OpeConfig and nulls TechConfig. CancelChanges drops the cache, which discards edits and makes
 * the next read parse the stored string again.
 */
namespace Brimera.Objects
{
	public class MilaNorServerSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		MilaNorServerConfig _ServerConfig;

		public MilaNorServerSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState)
			: base(systemConfigurationState)
		{
		}

		public override void Synchronize()
		{
			SystemConfigurationState.TechConfig = null;
			SystemConfigurationState.OpeConfig = ServerConfig.ToString();
		}

		public void CancelChanges()
		{
			_ServerConfig = null;
		}

		public MilaNorServerConfig ServerConfig
		{
			get
			{
				if (_ServerConfig == null)
				{
					_ServerConfig = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig) ? null : MilaNorServerConfig.Deserialize(SystemConfigurationState.OpeConfig);

					if (_ServerConfig == null)
					{
						_ServerConfig = new MilaNorServerConfig();
					}
				}
				return _ServerConfig;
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
