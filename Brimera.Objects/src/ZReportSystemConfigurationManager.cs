/*
 * Keeps a ZReportConfig cached over the OpeConfig text of the shared configuration state. Config
 * deserializes it on first read, and Synchronize writes it back as text and clears TechConfig.
 * CancelChanges drops the cache, so the next read reloads the stored text.
 */
namespace Brimera.Objects;


public class ZReportSystemConfigurationManager : SystemConfigurationStateManager
{
	private ZReportConfig _Config;

	public override void Synchronize()
	{
		SystemConfigurationState.TechConfig = null;
		SystemConfigurationState.OpeConfig = Config.ToString();

	}

	public void CancelChanges()
	{
		_Config = null;
	}

	public ZReportConfig Config
	{
		get
		{
			if (_Config == null) {
				_Config = ZReportConfig.Deserialize(SystemConfigurationState.OpeConfig);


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


	public ZReportSystemConfigurationManager(SystemConfigurationState systemConfigurationState)
		: base(systemConfigurationState)
	{
	}
}
