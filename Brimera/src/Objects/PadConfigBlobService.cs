using System;
using System.Text;
using System.Threading.Tasks;
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects
{
    /// <summary>
    /// Manages configuration blob storage for the Pad App.
    /// Handles persistence and retrieval of PadAppearancesConfig via blob data with local caching.
    /// </summary>
    /// <remarks>
    /// A single system-default <c>PadConfig_Appearances</c> blob holds both Pad layouts. They are always
    /// edited together and saved as one whole through <see cref="UpdatePadAppearancesConfigAsync"/>.
    /// </remarks>
    public class PadConfigBlobService
    {
        #region Fields

        private readonly BlobDataService               _BlobDataService;
        private readonly SystemConfigurationStateService _SystemConfigurationStateService;
        private readonly ILogger<PadConfigBlobService> _Logger;

        // null until a valid resolve is cached — every read re-resolves until then, so a failure never sticks
        private PadAppearancesConfig? _PadAppearancesConfig;
        private PadAppearancesConfig? _PadAppearancesFallback;

        private const string AppearancesKey = "Appearances"; // logical key (blob code suffix / log messages)
        private const string AppearancesCode = "PadConfig_Appearances";

        // shown when the strict re-read yields nothing usable and the API gave no error message
        private const string UnreadableMessage =
            "Les profils du Pad n'ont pas pu être relus : rien n'a été enregistré. / The Pad profiles could not be read: nothing was saved.";

        #endregion

        #region Constructor

        public PadConfigBlobService(
            BlobDataService blobDataService,
            SystemConfigurationStateService systemConfigurationStateService,
            ILogger<PadConfigBlobService> logger)
        {
            _BlobDataService                = blobDataService;
            _SystemConfigurationStateService = systemConfigurationStateService;
            _Logger                          = logger;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the global Pad appearances (both layouts) from blob storage.
        /// </summary>
        /// <remarks>
        /// Parsed by <see cref="ReadAppearances"/>: a 404, an empty or a corrupt payload yields
        /// <see cref="PadAppearancesConfig.CreateDefault"/> (or the parsed config) and is cached; a transport
        /// failure yields defaults kept only as an in-memory fallback, so the next read tries again.
        /// </remarks>
        public async Task<PadAppearancesConfig> GetPadAppearancesConfigAsync(bool forceReload = false)
        {
            if (!forceReload && _PadAppearancesConfig != null)
            {
                return _PadAppearancesConfig;
            }

            // The read is not cached here; only the branch below decides whether the result
            // sticks, so a transport failure never blocks a later retry.
            var (result, fetchFailed, _) = ReadAppearances(
                await _BlobDataService.GetBlobDataApiAsync(AppearancesCode),
                _Logger);

            // A corrupt payload also lands here as null and becomes defaults. Unlike a transport
            // failure, it is cached, because the backend did answer.
            var config = result ?? PadAppearancesConfig.CreateDefault();
            if (fetchFailed)
            {
                // transport failure: defaults kept in memory only, retried on the next read
                _PadAppearancesFallback = config;
            }
            else
            {
                // After a fresh 200 or 404 the fallback is cleared, so the sync getter cannot keep
                // serving stale transport-failure defaults.
                _PadAppearancesConfig = config;          // backend answered (200 or 404) → cached
                _PadAppearancesFallback = null;
            }

            return config;
        }

        /// <summary>
        /// Fresh strict read of the single global appearances blob — <c>null</c> on a transport
        /// failure or corrupt content (never defaults, never cached); shared with save via <see cref="ForEdit"/>.
        /// </summary>
        public async Task<PadAppearancesConfig?> ReadPadAppearancesConfigForEditAsync()
            => ForEdit(
                await _BlobDataService.GetBlobDataApiAsync(AppearancesCode),
                _Logger);

        #endregion

        #region Public Methods — Appearances (single blob, both layouts together)

        /// <summary>
        /// The only Pad appearances write path, saving the whole object in one <c>PadConfig_Appearances</c> blob.
        /// Strict re-read of the blob — a failed or unreadable read surfaces as a failed
        /// <see cref="ApiResult{BlobData}"/> instead of overwriting it with defaults, and a 404
        /// accepts full defaults as the only creation path. The change is applied to that fresh config,
        /// which is saved back; the memory cache is seeded from it on success.
        /// </summary>
        public async Task<ApiResult<BlobData>> UpdatePadAppearancesConfigAsync(Action<PadAppearancesConfig> change)
        {
            // The save path reads again instead of trusting the cache, so a change is always
            // applied to what the server currently holds and not to stale or fallback defaults.
            var apiResult = await _BlobDataService.GetBlobDataApiAsync(AppearancesCode);
            var fresh = ForEdit(apiResult, _Logger);

            // A null result means the read failed or the payload was corrupt. Saving defaults here
            // would overwrite a blob that exists but could not be read.
            if (fresh == null)
            {
                // A successful response that still parsed as null, or a failure without a message,
                // gets the bilingual fixed message; otherwise the API's own error text is passed
                // through.
                return ApiResult<BlobData>.Failure(
                    (apiResult?.IsSuccess == true || string.IsNullOrEmpty(apiResult?.ErrorMessage)) ? UnreadableMessage : apiResult!.ErrorMessage!,
                    null);
            }

            // The change runs only on a config that was read or freshly defaulted from a 404, so
            // it can never mutate the cached instance in place.
            change(fresh);

            var saveResult = await SaveAsync(fresh, AppearancesKey);
            // The cache is seeded only after a successful save. On failure the previous cache and
            // fallback are left untouched.
            if (saveResult.IsSuccess)
            {
                _PadAppearancesConfig = fresh;
                _PadAppearancesFallback = null;
            }
            return saveResult;
        }

        #endregion

        #region Public Methods — Lookups

        /// <summary>
        /// Returns the appearance of the global appearances config matching the given appearance mode.
        /// </summary>
        public async Task<PadAppearanceConfig> GetPadAppearanceConfigAsync(EPadAppearanceMode appearanceMode, bool forceReload = false)
        {
            var appearances = await GetPadAppearancesConfigAsync(forceReload);
            return appearances.GetAppearance(appearanceMode);
        }

        /// <summary>
        /// The Pad's appearance mode, read from the loaded Pad system configuration
        /// (the enum's default value when none is set).
        /// </summary>
        public EPadAppearanceMode GetCurrentAppearanceMode()
            => _SystemConfigurationStateService.GetPadSystemConfiguration().ConfigGeneral.AppearanceMode.GetValueOrDefault();

        /// <summary>
        /// Returns the appearance the Pad currently applies — the appearance of its configured
        /// <see cref="GetCurrentAppearanceMode"/> within the global appearances config
        /// (<see cref="GetPadAppearancesConfigAsync"/>).
        /// </summary>
        public async Task<PadAppearanceConfig> GetCurrentPadAppearanceConfigAsync(bool forceReload = false)
            => await GetPadAppearanceConfigAsync(GetCurrentAppearanceMode(), forceReload);

        /// <summary>
        /// Sync sibling of <see cref="GetCurrentPadAppearanceConfigAsync"/> for callers without an awaiter:
        /// uses the cached config or fallback when present, otherwise loads on a thread-pool thread.
        /// </summary>
        public PadAppearanceConfig GetCurrentPadAppearanceConfig()
            => (_PadAppearancesConfig
                ?? _PadAppearancesFallback
                ?? Task.Run(() => GetPadAppearancesConfigAsync()).GetAwaiter().GetResult()).GetAppearance(GetCurrentAppearanceMode());

        /// <summary>
        /// Loads all Pad configs from blob storage into cache.
        /// </summary>
        public Task LoadAllConfigsAsync(bool forceReload = false)
            => GetPadAppearancesConfigAsync(forceReload);

        public void ClearCache()
        {
            // Both are cleared together, so the next sync or async read always goes back to the
            // server.
            _PadAppearancesConfig = _PadAppearancesFallback = null;
        }

        /// <summary>
        /// Standard read of the blob carrying <see cref="AppearancesKey"/>:
        /// <list type="bullet">
        ///   <item><c>404</c> → nothing, not failed</item>
        ///   <item>other failure → <c>fetchFailed</c></item>
        ///   <item>empty payload → nothing</item>
        ///   <item>parse failure or null parse → <c>corrupt</c></item>
        ///   <item>success → the parsed config</item>
        /// </list>
        /// Callers keep their own cache/fallback handling.
        /// </summary>
        public static (PadAppearancesConfig? Config, bool FetchFailed, bool Corrupt) ReadAppearances(
            ApiResult<BlobData>? apiResult, ILogger? logger = null)
        {
            // A null apiResult counts as a failure too, and because its ErrorMessage is null it is
            // reported as fetchFailed.
            if (apiResult?.IsSuccess != true)
            {
                // 404 = empty blob (legit) — anything else is a fetch failure
                bool fetchFailed = apiResult?.ErrorMessage?.StartsWith("404") != true;
                return (null, fetchFailed, false);
            }
            // A zero-length payload is treated like a 404: nothing stored, not corrupt. Callers
            // therefore fall back to defaults and may create the blob.
            if (apiResult.Data?.Data == null || apiResult.Data.Data.Length == 0)
            {
                return (null, false, false);
            }

            try
            {
                var parsed = ObjectHelper.DeserializeObject<PadAppearancesConfig>(
                    Encoding.UTF8.GetString(apiResult.Data.Data),
                    false);
                // The deserializer can return null without throwing (for example when the content
                // is the JSON literal null), so that case is flagged corrupt as well.
                return (parsed, false, parsed == null); // null parse treated as corrupt
            }
            catch (Exception ex)
            {
                logger?.LogWarning(ex, "Failed to deserialize {ConfigKey} config", AppearancesKey);
                return (null, false, true);
            }
        }

        /// <summary>
        /// Shared strict edit-time read of the single global appearances blob
        /// (<see cref="PadConfigBlobService.ReadPadAppearancesConfigForEditAsync"/> and the save path):
        /// a failed or corrupt read yields <c>null</c> (never defaults); empty or 404 yields full safe defaults
        /// (the single creation path).
        /// </summary>
        public static PadAppearancesConfig? ForEdit(ApiResult<BlobData>? apiResult, ILogger? logger = null)
        {
            var (config, fetchFailed, corrupt) = ReadAppearances(apiResult, logger);
            // Only a null config caused by failure or corruption yields null. A 404 or an empty
            // payload gets defaults, which makes this the single path that creates the blob.
            return (config == null && (fetchFailed || corrupt))
                ? null                                          // failed or corrupt read — never defaults here
                // 404 or empty payload → full safe defaults
                : config ?? PadAppearancesConfig.CreateDefault();
        }

        #endregion

        #region Private Methods

        private async Task<ApiResult<BlobData>> SaveAsync<T>(T config, string configKey) where T : BaseObject
        {
            if (config == null)
            {
                return ApiResult<BlobData>.Failure("Config is null", null);
            }

            // The code built here must match AppearancesCode, which is "PadConfig_" plus
            // AppearancesKey, or reads and writes would address different blobs.
            var blobData = new BlobData
            {
                Code        = $"PadConfig_{configKey}",
                Category    = "PadConfig",
                Name        = $"Config {configKey}",
                Data        = Encoding.UTF8.GetBytes(ObjectHelper.SerializeObject(config, false)),
                xModifiedDate = DateTime.Now,
                xFlags = 1
            };

            // saved through the kiosk config blob endpoint
            return await _BlobDataService.SaveKioskConfigBlobDataApiAsync(blobData);
        }

        #endregion
    }
}
