/*
 * Bridges the stored configuration state and an editable ApaleoConfig. Config is parsed lazily
 * from OpeConfig and cached, Synchronize writes it back as JSON and clears TechConfig, and
 * CancelChanges drops the cached copy so the next read parses the stored text again.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using Newtonsoft.Json;

namespace Brimera.Objects
{
	public class ApaleoSystemConfigurationStateManager : SystemConfigurationStateManager
	{
		private ApaleoConfig _Config;

		public ApaleoSystemConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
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
		/// An empty OpeConfig or a null parse result both produce a default instance, so this
		/// getter never returns null.
		/// </summary>
		public ApaleoConfig Config
		{
			get
			{
				ApaleoSystemConfigurationStateManager apaleoSystemConfigurationStateManager = this;
				if (_Config == null)
				{
					ApaleoConfig config;
					if (string.IsNullOrEmpty(apaleoSystemConfigurationStateManager.SystemConfigurationState.OpeConfig))
					{
						config = null;
					}
					else
					{
						config = ApaleoConfig.Deserialize(apaleoSystemConfigurationStateManager.SystemConfigurationState.OpeConfig);
					}
					ApaleoConfig apaleoConfig = config;
					if (apaleoConfig == null)
					{
						apaleoConfig = new ApaleoConfig();
					}
					apaleoSystemConfigurationStateManager._Config = apaleoConfig;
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
