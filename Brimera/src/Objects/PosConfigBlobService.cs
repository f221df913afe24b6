using Brimera.Objects.Pos;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Common;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Brimera.Objects
{
	/// <summary>
	/// Manages configuration blob storage for the POS App.
	/// Handles persistence and retrieval of PosAppConfig data via blob data.
	/// </summary>
	public class PosConfigBlobService
	{
		#region Private Fields

		private readonly BlobDataService _BlobDataService;
		private readonly IFileSystemService _FileSystemService;
		private readonly ILogger<PosConfigBlobService> _Logger;

		private PosAppConfig? _PosAppConfig;
		private PosAppearancesConfig? _PosAppearancesConfig;

		// memory-only fallback used when the HTTP read fails and nothing is cached; never persisted back
		private PosAppConfig? _PosAppConfigFallback;
		private PosAppearancesConfig? _PosAppearancesConfigFallback;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the PosConfigBlobService class
		/// </summary>
		/// <param name="blobDataService">The blob data service for accessing API</param>
		/// <param name="fileSystemService">The file system service for directory operations</param>
		/// <param name="logger">The logger instance</param>
		public PosConfigBlobService(
			BlobDataService blobDataService,
			IFileSystemService fileSystemService,
			ILogger<PosConfigBlobService> logger)
		{
			_BlobDataService = blobDataService;
			_FileSystemService = fileSystemService;
			_Logger = logger;
		}

		#endregion

		#region Public Methods - App Config

		/// <summary>
		/// Loads the PosAppConfig from blob data
		/// </summary>
		/// <param name="forceReload">If true, forces reload from source instead of using cached version</param>
		/// <returns>The PosAppConfig object (defaults if not found)</returns>
		public PosAppConfig GetPosAppConfig(bool forceReload = false)
		{
			if (!forceReload)
			{
				// live cache first, then the memory-only fallback
				var cached = _PosAppConfig ?? _PosAppConfigFallback;

				if (cached != null)
				{
					return cached;
				}
			}

			// The async load runs on a thread-pool thread so blocking here does not deadlock on a
			// captured synchronization context.
			return Task.Run(() => GetPosAppConfigAsync(forceReload)).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Loads the PosAppConfig from blob data (async variant).
		/// Returns defaults if not found; a fetch failure only parks the defaults in the memory-only fallback, so
		/// every later read retries HTTP.
		/// </summary>
		public async Task<PosAppConfig> GetPosAppConfigAsync(bool forceReload = false)
		{
			if (!forceReload && _PosAppConfig != null)
			{
				return _PosAppConfig;
			}

			// A corrupt payload returns null with fetchFailed true, so defaults stay in the
			// memory-only fallback and are not cached as if the blob were absent.
			var (config, fetchFailed) = await LoadConfigAsync<PosAppConfig>("App");

			var result = config ?? PosAppConfig.CreateDefault();
			if (fetchFailed)
			{
				// The last fetched defaults are parked here. The sync getter serves them without
				// retrying, while the async getter retries on every call until a real answer is
				// cached.
				_PosAppConfigFallback = result; // fetch failure: defaults kept in memory only, retried on the next read
			}
			else
			{
				// The fallback is dropped once the backend answers, so the sync getter stops
				// returning transport-failure defaults.
				_PosAppConfig = result;         // backend answered (200 or 404) → cached
				_PosAppConfigFallback = null;
			}
			return result;
		}

		/// <summary>
		/// Saves the PosAppConfig to blob data as blob data
		/// </summary>
		/// <param name="config">The PosAppConfig object to save</param>
		/// <returns>API result from the save operation</returns>
		public async Task<ApiResult<BlobData>> SavePosAppConfigAsync(PosAppConfig config, bool canOverride = false)
		{
			// canOverride is passed on, but SaveConfigAsync builds the blob without using it.
			var result = await SaveConfigAsync(config, "App", canOverride);
			if (result.IsSuccess)
			{
				// The caller's instance becomes the cache, so later edits to that object change
				// the cached config too.
				_PosAppConfig = config;
			}
			return result;
		}

		#endregion

		#region Public Methods - Appearances Config

		/// <summary>
		/// Loads the PosAppearancesConfig from blob data
		/// </summary>
		/// <param name="forceReload">If true, forces reload from source instead of using cached version</param>
		/// <returns>The PosAppearancesConfig object (defaults if not found)</returns>
		public PosAppearancesConfig GetPosAppearancesConfig(bool forceReload = false)
		{
			if (!forceReload)
			{
				// live cache first, then the memory-only fallback
				var cached = _PosAppearancesConfig ?? _PosAppearancesConfigFallback;

				if (cached != null)
				{
					return cached;
				}
			}

			return Task.Run(() => GetPosAppearancesConfigAsync(forceReload)).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Loads the PosAppearancesConfig from blob data (async variant).
		/// Returns defaults if not found; a fetch failure only parks the defaults in the memory-only fallback, so
		/// every later read retries HTTP.
		/// </summary>
		public async Task<PosAppearancesConfig> GetPosAppearancesConfigAsync(bool forceReload = false)
		{
			if (!forceReload && _PosAppearancesConfig != null)
			{
				return _PosAppearancesConfig;
			}

			var (config, fetchFailed) = await LoadConfigAsync<PosAppearancesConfig>("Appearances");

			var result = config ?? PosAppearancesConfig.CreateDefault();

			// apply each layout's palette before caching
			result.Layout1Appearance.ApplyPalette(result.Layout1Appearance.Palette);
			result.Layout2Appearance.ApplyPalette(result.Layout2Appearance.Palette);
			result.Layout3Appearance.ApplyPalette(result.Layout3Appearance.Palette);

			if (fetchFailed)
			{
				_PosAppearancesConfigFallback = result; // fetch failure: defaults kept in memory only, retried on the next read
			}
			else
			{
				_PosAppearancesConfig = result;                 // backend answered (200 or 404) → cached
				_PosAppearancesConfigFallback = null;
			}
			return result;
		}

		/// <summary>
		/// Saves the PosAppearancesConfig to blob data
		/// </summary>
		/// <param name="config">The PosAppearancesConfig object to save</param>
		/// <returns>API result from the save operation</returns>
		public async Task<ApiResult<BlobData>> SavePosAppearancesConfigAsync(PosAppearancesConfig config, bool canOverride = false)
		{
			// Saved configs skip ApplyPalette, so the cached instance is exactly what the caller
			// passed in.
			var result = await SaveConfigAsync(config, "Appearances", canOverride);
			if (result.IsSuccess)
			{
				_PosAppearancesConfig = config;
			}
			return result;
		}

		/// <summary>
		/// Returns the appearance for a specific appearance mode from the loaded appearances config.
		/// </summary>
		public PosAppearanceConfig GetPosAppearanceConfig(EKioskAppearanceMode appearanceMode, bool forceReload = false)
			=> GetPosAppearancesConfig(forceReload).GetAppearance(appearanceMode);

		/// <summary>
		/// Async counterpart of <see cref="GetPosAppearanceConfig"/> for callers that must not block
		/// the UI thread. Reads the appearances via <see cref="GetPosAppearancesConfigAsync"/> and returns
		/// the requested sub-config.
		/// </summary>
		public async Task<PosAppearanceConfig> GetPosAppearanceConfigAsync(EKioskAppearanceMode appearanceMode, bool forceReload = false)
		{
			var appearances = await GetPosAppearancesConfigAsync(forceReload);
			return appearances.GetAppearance(appearanceMode);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Loads a config object from the blob data API.
		/// On a failed read or an unreadable payload, returns null so the caller falls back to defaults.
		/// </summary>
		private async Task<(T? Config, bool FetchFailed)> LoadConfigAsync<T>(string configKey) where T : BaseObject
		{
			var apiResult = await _BlobDataService.GetBlobDataApiAsync($"PosConfig_{configKey}");

			// Treated like the Pad read: only an error message starting with "404" means absent; a
			// null result or any other error is a fetch failure.
			if (apiResult == null || !apiResult.IsSuccess)
			{
				// 404 = empty blob (legit) — anything else (401/5xx/network) is a fetch failure
				bool fetchFailed = apiResult?.ErrorMessage?.StartsWith("404") != true;
				return (default, fetchFailed);
			}

			// An empty but non-null byte array is not caught here. It decodes to an empty string
			// and its handling is left to the deserializer.
			if (apiResult.Data?.Data == null)
			{
				return (default, false);
			}

			try
			{
				return (ObjectHelper.DeserializeObject<T>(
					ToString(apiResult.Data.Data),
					false
					), false);
			}
			catch (Exception ex)
			{
				// A parse failure is logged and reported as failed, so the caller keeps defaults
				// in memory only instead of caching them over the unreadable blob.
				_Logger.LogWarning(ex, "Failed to deserialize {ConfigKey} config", configKey);
				return (default, true);
			}
		}

		/// <summary>
		/// Saves a config object to blob data via the kiosk config blob endpoint.
		/// Validates input and serializes the object, then calls the API.
		/// </summary>
		public async Task<ApiResult<BlobData>> SaveConfigAsync<T>(T config, string configKey, bool canOverride) where T : BaseObject
		{
			if (config == null)
			{
				return ApiResult<BlobData>.Failure("Config is null", null);
			}

			var stringData = ObjectHelper.SerializeObject(config, false);
			var byteArray = ToBytes(stringData);
			var blobData = new BlobData
			{
				Code = $"PosConfig_{configKey}",
				Category = "PosConfig",
				Name = $"Config {configKey}",
				Data = byteArray,
				xModifiedDate = DateTime.Now,
				xFlags = 1
			};

			return await _BlobDataService.SaveKioskConfigBlobDataApiAsync(blobData);
		}

		/// <summary>
		/// Converts a serialized string to byte array (UTF-8).
		/// </summary>
		private byte[] ToBytes(string serialized)
		{
			if (string.IsNullOrEmpty(serialized))
			{
				return Array.Empty<byte>();
			}

			return Encoding.UTF8.GetBytes(serialized);
		}

		/// <summary>
		/// Converts a byte array to string (UTF-8 decoding).
		/// </summary>
		private string ToString(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0)
			{
				return string.Empty;
			}

			return Encoding.UTF8.GetString(bytes);
		}

		#endregion

		#region Public API - Load/Save All Configs

		/// <summary>
		/// Loads all POS configurations from blob data into memory cache
		/// </summary>
		public async Task LoadAllConfigsAsync(bool forceReload = false)
		{
			// The loads run one after the other, so the appearances load starts only once the app
			// config has resolved.
			await GetPosAppConfigAsync(forceReload);
			await GetPosAppearancesConfigAsync(forceReload);
		}

		/// <summary>
		/// Saves all loaded configurations to blob data
		/// </summary>
		public async Task<ApiResult<bool>> SaveAllAsync(bool canOverride = false)
		{
			// Save App config first. Only live caches are saved. A memory-only fallback is never
			// written back, which keeps transport-failure defaults off the server.
			var appResult = _PosAppConfig != null ? await SavePosAppConfigAsync(_PosAppConfig, canOverride) : null;
			var appearancesResult = _PosAppearancesConfig != null ? await SavePosAppearancesConfigAsync(_PosAppearancesConfig, canOverride) : null;

			// Both are saved before a failed save is reported.
			if (appResult is { IsSuccess: false })
			{
				return ApiResult<bool>.Failure(appResult.ErrorMessage ?? "Failed to save App config", null);
			}
			if (appearancesResult is { IsSuccess: false })
			{
				return ApiResult<bool>.Failure(appearancesResult.ErrorMessage ?? "Failed to save Appearances config", null);
			}
			return ApiResult<bool>.Success(true);
		}

		/// <summary>
		/// Resets all configurations to defaults and saves them
		/// </summary>
		/// <returns>True if successful</returns>
		public async Task<ApiResult<bool>> ResetAllConfigsAsync()
		{
			try
			{
				// The caches are replaced with defaults before saving, so the save always writes
				// full defaults even if nothing was loaded.
				ResetAllConfigs();
				return await SaveAllAsync(true);
			}
			catch (Exception ex)
			{
				// Only exceptions reach this path; a save that returns a failed ApiResult is
				// reported above.
				return ApiResult<bool>.Failure(ex.Message, ex);
			}
		}

		/// <summary>
		/// Clears all cached configurations from memory (forces re-fetch next time)
		/// </summary>
		public void ClearCache()
		{
			// Fallbacks are cleared as well, so the sync getters cannot keep returning them after
			// a clear.
			_PosAppConfig = _PosAppConfigFallback = null;
			_PosAppearancesConfig = _PosAppearancesConfigFallback = null;
		}

		/// <summary>
		/// Resets all cached configurations to their default values (called from ResetAllConfigsAsync).
		/// </summary>
		private void ResetAllConfigs()
		{
			_PosAppConfig = PosAppConfig.CreateDefault();
			_PosAppearancesConfig = PosAppearancesConfig.CreateDefault();
		}

		#endregion
	}
}
