using SelvoLio.TechnicalServices;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.BusinessServices;

public class SuperSecureSettingsService : BaseSecureSettingsService, ISuperSecureSettingsService
{
	public string WebApiUser
	{
		get => GetValueOrDefaultInternal( nameof( WebApiUser ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( WebApiUser ), value );
	}

	public string WebApiPassword
	{
		// Stored in the settings file on all platforms; missing values read as empty string.
		get => GetValueOrDefaultInternal( nameof( WebApiPassword ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( WebApiPassword ), value );
	}

	/// <summary>
	/// POS instance identifier.
	/// </summary>
	public string HubPosId
	{
		get => GetValueOrDefaultInternal( nameof( HubPosId ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( HubPosId ), value );
	}

	// Desktop keeps HubApiKey in the settings file; PELTARIX routes it through the secure store
	// so the key never hits the plaintext file.
	public string HubApiKey
	{
		// On PELTARIX this reads only the secure store; a value written earlier to the settings file
		// is not seen.
		get => SystemConfig.IsPeltarix
			? PeltarixSecureStore.Get( nameof( HubApiKey ) )
			: GetValueOrDefaultInternal( nameof( HubApiKey ), string.Empty );
		set
		{
			// Reads and writes must branch on the same flag, or a value set in one store is read
			// from the other.
			if( SystemConfig.IsPeltarix )
			{
				PeltarixSecureStore.Set( nameof( HubApiKey ), value );
			}
			else
			{
				AddOrUpdateValueInternal( nameof( HubApiKey ), value );
			}
		}
	}

	public string HubQueueKey
	{
		get => GetValueOrDefaultInternal( nameof( HubQueueKey ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( HubQueueKey ), value );
	}

	public string ConfigCacheKey
	{
		get => GetValueOrDefaultInternal( nameof( ConfigCacheKey ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( ConfigCacheKey ), value );
	}

	// CloudUserName is non-secret so it stays in the settings file on all platforms.
	public string CloudUserName
	{
		get => GetValueOrDefaultInternal( nameof( CloudUserName ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( CloudUserName ), value );
	}

	// Same secure-store swap as HubApiKey.
	public string CloudPassword
	{
		// Same PELTARIX split as HubApiKey: the secure store on PELTARIX, the settings file elsewhere.
		get => SystemConfig.IsPeltarix
			? PeltarixSecureStore.Get( nameof( CloudPassword ) )
			: GetValueOrDefaultInternal( nameof( CloudPassword ), string.Empty );
		set
		{
			if( SystemConfig.IsPeltarix )
			{
				PeltarixSecureStore.Set( nameof( CloudPassword ), value );
			}
			else
			{
				AddOrUpdateValueInternal( nameof( CloudPassword ), value );
			}
		}
	}

	/// <summary>
	/// Pairing token, kept in the secure store on PELTARIX; always empty elsewhere.
	/// </summary>
	public string PeltarixPairingToken
	{
		// On non-PELTARIX platforms this is always empty, whatever was assigned.
		get => SystemConfig.IsPeltarix
			? PeltarixSecureStore.Get( nameof( PeltarixPairingToken ) )
			: string.Empty;
		set
		{
			if( SystemConfig.IsPeltarix )
			{
				// Writes on other platforms are discarded silently.
				PeltarixSecureStore.Set( nameof( PeltarixPairingToken ), value );
			}
			// Not stored on desktop.
		}
	}

	/// <summary>
	/// Server index 2 is returned until a value has been stored.
	/// </summary>
	public int CloudSvrIndex
	{
		get => GetValueOrDefaultInternal( nameof( CloudSvrIndex ), 2 );
		set => AddOrUpdateValueInternal( nameof( CloudSvrIndex ), value );
	}

	public string ServerSecretKey
	{
		// Unlike HubApiKey and CloudPassword, this key stays in the settings file on every
		// platform.
		get => GetValueOrDefaultInternal( nameof( ServerSecretKey ), string.Empty );
		set => AddOrUpdateValueInternal( nameof( ServerSecretKey ), value );
	}
}
