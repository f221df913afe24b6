/*
 * Loads, caches and saves two JSON kiosk configurations, App and Appearances, as blobs coded
 * "KioskConfig_App" and "KioskConfig_Appearances" through BlobDataService. It also stores and
 * deletes kiosk image blobs and one website ZIP blob per appearance mode. Each config load records
 * one of three states: NotFound, Loaded or Error. A NotFound or Loaded result goes into the cache
 * field, while an Error result goes only into a fallback field that the synchronous getters still
 * return; the typed save methods refuse to write while the state is Error. Appearances pass
 * through a fixed chain of in-memory migrations before they are cached or kept as fallback.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System.Text;
using System.Reflection;
using System.Linq;

namespace Brimera.Objects;

/// <summary>
/// One instance holds the cached App and Appearances objects and their load states, so every read
/// and save of these blobs must go through the same instance for the Error guard to apply.
/// </summary>
public class KioskConfigBlobService
{
    private readonly BlobDataService _BlobDataService;
    private readonly IFileSystemService _FileSystemService;
    private readonly ILogger<KioskConfigBlobService> _Logger;

    /// <summary>
    /// Filled by a Loaded or NotFound load, by a successful save, or by ResetAllConfigs;
    /// SaveAllAsync writes only these two fields.
    /// </summary>
    private KioskAppConfig? _KioskAppConfig;
    private KioskAppearancesConfig? _KioskAppearancesConfig;

    // Copies "fallback" retournées quand l'API/désérialisation échoue : NE DOIVENT PAS être mises en cache (sinon les
    // sauvegardes écrasent le vrai blob), mais on en a besoin pour que l'UI s'affiche tout de même (sinon l'affichage tombe
    // sur des valeurs par défaut silencieuses et l'utilisateur ne sait pas pourquoi rien ne s'affiche).
    private KioskAppConfig? _KioskAppConfigFallback;
    private KioskAppearancesConfig? _KioskAppearancesConfigFallback;

    /// <summary>
    /// Both states start as NotFound, so a save issued before any load is not blocked; each async
    /// getter overwrites its state with the result of LoadConfigAsync.
    /// </summary>
    private EConfigLoadState _AppConfigLoadState = EConfigLoadState.NotFound;
    private EConfigLoadState _AppearancesLoadState = EConfigLoadState.NotFound;

    /// <summary>
    /// NotFound means a 404 or null blob data, where the default object is a valid answer; Error
    /// covers every other API failure and any deserialization failure.
    /// </summary>
    private enum EConfigLoadState { NotFound, Loaded, Error }

    public KioskConfigBlobService(BlobDataService blobDataService, IFileSystemService fileSystemService, ILogger<KioskConfigBlobService> logger)
    {
        _BlobDataService = blobDataService;
        _FileSystemService = fileSystemService;
        _Logger = logger;
    }

    // Indique si la config Appearances existe en base (blob distinct de celui créé par défaut en mémoire)
    public bool HasStoredAppearances => _AppearancesLoadState == EConfigLoadState.Loaded;

    // Indique que le chargement des Appearances a échoué (réseau/API/désérialisation) : l'éditeur affiche une
    // valeur de repli temporaire, mais l'enregistrement de l'écran est BLOQUÉ pour ne pas écraser le mode/thème
    // existant en base avec cette valeur de repli.
    public bool AppearancesLoadFailed => _AppearancesLoadState == EConfigLoadState.Error;

    // Indique avec certitude que la config n'existe pas en base (404 ou blob vide) : valeur par défaut légitime.
    public bool AppearancesNotFound => _AppearancesLoadState == EConfigLoadState.NotFound;

    /// <summary>
    /// Vrai dès que les deux configs (App, Appearances) sont en cache après GetKioskAppConfigAsync /
    /// GetKioskAppearancesConfigAsync.
    /// </summary>
    public bool IsCacheLoaded => _KioskAppConfig != null && _KioskAppearancesConfig != null;

    #region KioskAppConfig

    /// <summary>
    /// Returns the cache first, then the fallback, without any API call; only when both are empty
    /// or forceReload is set does it block on the async getter. The async getter does not check the
    /// fallback, so after a failed load it tries the blob again on each call, while this method
    /// keeps returning the fallback.
    /// </summary>
    public KioskAppConfig GetKioskAppConfig(bool forceReload = false)
    {
        if (!forceReload && _KioskAppConfig is not null)
            return _KioskAppConfig;
        if (!forceReload && _KioskAppConfigFallback is not null)
            return _KioskAppConfigFallback;

        return Task.Run(() => GetKioskAppConfigAsync(forceReload)).GetAwaiter().GetResult();
    }

    public async Task<KioskAppConfig> GetKioskAppConfigAsync(bool forceReload = false)
    {
        if (!forceReload && _KioskAppConfig is not null)
            return _KioskAppConfig;

        // config is null for both NotFound and Error, so the state alone decides what happens
        // next.
        var (config, loadState) = await LoadConfigAsync<KioskAppConfig>("App");
        _AppConfigLoadState = loadState;
        // A default is substituted in both null cases, so callers never receive null.
        config ??= KioskAppConfig.CreateDefault();

        // The fallback still reaches the UI through the synchronous getter, but SaveAllAsync never
        // sees it because it reads only _KioskAppConfig.
        if (_AppConfigLoadState == EConfigLoadState.Error)
        {
            // Ne PAS mettre en cache : sinon une sauvegarde ultérieure écraserait le blob existant avec les valeurs par défaut.
            _KioskAppConfigFallback = config;
        }
        else
        {
            _KioskAppConfig = config;
            // Drops the fallback left by an earlier failed load now that a usable value is cached.
            _KioskAppConfigFallback = null;
        }
        return config;
    }

    /// <summary>
    /// After a successful save the saved object becomes the cache and the state becomes Loaded. For
    /// example, a first save after a 404 moves the state from NotFound to Loaded.
    /// </summary>
    public async Task<ApiResult<BlobData>> SaveKioskAppConfigAsync(KioskAppConfig config)
    {
        // Refuser la sauvegarde si le chargement a échoué : sinon on écraserait le blob existant avec les valeurs par défaut.
        if (_AppConfigLoadState == EConfigLoadState.Error)
            return ApiResult<BlobData>.Failure("Chargement de la config App en échec : sauvegarde bloquée pour ne pas écraser le blob existant.");

        var result = await SaveConfigAsync(config, "App");
        if (result.IsSuccess)
        {
            _KioskAppConfig = config;
            _AppConfigLoadState = EConfigLoadState.Loaded;
        }
        return result;
    }

    #endregion

    #region KioskAppearancesConfig

    /// <summary>
    /// Same cache-then-fallback order as GetKioskAppConfig, applied to the Appearances blob.
    /// </summary>
    public KioskAppearancesConfig GetKioskAppearancesConfig(bool forceReload = false)
    {
        if (!forceReload && _KioskAppearancesConfig is not null)
            return _KioskAppearancesConfig;
        if (!forceReload && _KioskAppearancesConfigFallback is not null)
            return _KioskAppearancesConfigFallback;

        return Task.Run(() => GetKioskAppearancesConfigAsync(forceReload)).GetAwaiter().GetResult();
    }

    public async Task<KioskAppearancesConfig> GetKioskAppearancesConfigAsync(bool forceReload = false)
    {
        if (!forceReload && _KioskAppearancesConfig is not null)
            return _KioskAppearancesConfig;

        var (config, loadState) = await LoadConfigAsync<KioskAppearancesConfig>("Appearances");
        // The state is recorded before the migrations run, and the migrations run on both a
        // fallback and a cached value.
        _AppearancesLoadState = loadState;
        config ??= KioskAppearancesConfig.CreateDefault();

        // Migration douce couleurs littérales → palette logique : les couleurs de l'appearance Layout1 sont alignées
        // sur la palette stockée.
        var appearance = config.Layout1Appearance;
        // Only Layout1 is re-painted here, from its own General.Palette; Layout2 and Layout3 are
        // only reached by ApplyPaletteToNewFields, and only for fields with an empty ForeColor.
        var palette = appearance?.General?.Palette;
        if (palette is not null)
        {
            // A non-null palette implies that appearance and General are non-null, which makes the
            // null-forgiving operators valid.
            appearance!.General!.ApplyPalette(palette);
            appearance.ExternalUpSellProductPageName?.ApplyPalette(palette);
            appearance.UpSellGlobal?.ApplyPalette(palette);
            appearance.NumberInput?.ApplyPalette(palette);
            appearance.PaymentModeSelection?.TotalDueLabel?.ApplyPalette(palette);
        }

        // Migration douce des layouts d'item locaux (ProductSet / ProductModifier).
        MigrateItemLayoutConfigs(config);

        // Capacités éditables appliquées après migration.
        ApplyEditableCapacities(config);
        // Widen only adds bits with |=, so running it after ApplyEditableCapacities keeps every
        // bit that step set and only adds to it.
        WidenCapacities(config);
        // Painting runs after the capacity steps and before border sanitizing; the same sanitizing
        // runs again on every save.
        ApplyPaletteToNewFields(config);

        // Assainit les bordures des overlays plein écran.
        SanitizeOverlayBorders(config);

        // The migrated object is what the editor shows even on Error, but it is stored only as
        // fallback so it cannot reach SaveAllAsync.
        if (_AppearancesLoadState == EConfigLoadState.Error)
        {
            // Ne PAS mettre en cache : sinon une sauvegarde ultérieure écraserait le blob existant avec les valeurs par défaut.
            _KioskAppearancesConfigFallback = config;
        }
        else
        {
            _KioskAppearancesConfig = config;
            _KioskAppearancesConfigFallback = null;
        }
        return config;
    }

    // Raccorde au thème palette les slots APPEARANCE récemment exposés dont la couleur de texte est restée vide.
    // Condition (ForeColor non vide) pour ne PAS écraser des couleurs déjà saisies.
    private static void ApplyPaletteToNewFields(KioskAppearancesConfig config)
    {
        // Each layout is painted from its own palette; a layout that is null or has no
        // General.Palette is skipped entirely.
        foreach (var appearance in new[] { config.Layout1Appearance, config.Layout2Appearance, config.Layout3Appearance })
        {
            var palette = appearance?.General?.Palette;
            if (palette == null) continue;

            // ProductSet
            PaintIfColorless(appearance!.ProductSet?.ValidationButton, palette);
            PaintIfColorless(appearance.ProductSet?.StepCounterLabel, palette);
            PaintIfColorless(appearance.ProductSet?.SummaryTitle, palette);
            PaintIfColorless(appearance.ProductSet?.SummarySubtitle, palette);
            PaintIfColorless(appearance.ProductSet?.SummaryCategoryLabel, palette);
            PaintIfColorless(appearance.ProductSet?.SummarySelectionLabel, palette);
            PaintIfColorless(appearance.ProductSet?.SummaryEditLabel, palette);

            // ProductModifier
            PaintIfColorless(appearance.ProductModifier?.ValidationButton, palette);
            PaintIfColorless(appearance.ProductModifier?.StepCounterLabel, palette);
            PaintIfColorless(appearance.ProductModifier?.SummaryTitle, palette);
            PaintIfColorless(appearance.ProductModifier?.SummarySubtitle, palette);
            PaintIfColorless(appearance.ProductModifier?.SummaryCategoryLabel, palette);
            PaintIfColorless(appearance.ProductModifier?.SummarySelectionLabel, palette);
            PaintIfColorless(appearance.ProductModifier?.SummaryEditLabel, palette);

            // ProductAdjective
            PaintIfColorless(appearance.ProductAdjective?.CategoryLabel, palette);
            PaintIfColorless(appearance.ProductAdjective?.ProductTitle, palette);
            PaintIfColorless(appearance.ProductAdjective?.StepCounterLabel, palette);
            PaintIfColorless(appearance.ProductAdjective?.OptionLabel, palette);

            // Cart
            PaintIfColorless(appearance.Cart?.CustomizeLabel, palette);
        }
    }

    // Applique le thème palette uniquement si aucune couleur de texte littérale n'est posée (ForeColor vide).
    private static void PaintIfColorless(UITextConfig? text, ColorPalette palette)
    {
        // ForeColor null or "" counts as unset and gets the palette; any non-empty literal colour
        // is left unchanged.
        if (text is not null && string.IsNullOrEmpty(text.ForeColor))
            text.ApplyPalette(palette);
    }

    // Fusionne les layouts d'item LOCAUX de ProductSet / ProductModifier pour chaque appearance.
    private static void MigrateItemLayoutConfigs(KioskAppearancesConfig config)
    {
        // Null layouts or null ProductSet / ProductModifier sections are skipped through the ?.
        // chain.
        foreach (var appearance in new[] { config.Layout1Appearance, config.Layout2Appearance, config.Layout3Appearance })
        {
            appearance?.ProductSet?.MigrateItemLayoutConfigs();
            appearance?.ProductModifier?.MigrateItemLayoutConfigs();
        }
    }

    // Réapplique au chargement les capacités éditables des écrans Product.
    private static void ApplyEditableCapacities(KioskAppearancesConfig config)
    {
        // Runs on the four product screens of every non-null layout, after item-layout migration,
        // as the call order in the getter requires.
        foreach (var appearance in new[] { config.Layout1Appearance, config.Layout2Appearance, config.Layout3Appearance })
        {
            appearance?.ProductSet?.ApplyEditableCapacities();
            appearance?.ProductModifier?.ApplyEditableCapacities();
            appearance?.ProductAdjective?.ApplyEditableCapacities();
            appearance?.ProductDescription?.ApplyEditableCapacities();
        }
    }

    // Élargit les capacités UI d'éléments dont le blob stocké ne portait pas tous les bits de capacité.
    private static void WidenCapacities(KioskAppearancesConfig config)
    {
        // Bits are only ever added. For example, OrderNumber with the mask All & ~(BackColor |
        // FontSize) gains every All bit except those two, and a BackColor or FontSize bit already
        // stored stays because OR never clears bits.
        foreach (var appearance in new[] { config.Layout1Appearance, config.Layout2Appearance, config.Layout3Appearance })
        {
            if (appearance is null)
                continue;

            Widen(appearance.Order?.BottomPanel, UIBorderCapacity.Shadow);
            Widen(appearance.Order?.ProductItemButton?.Border, UIBorderCapacity.All);
            Widen(appearance.Order?.QuantityBadge?.Text, UITextCapacity.BadgeStyle);
            Widen(appearance.Order?.TotalBadge?.Text, UITextCapacity.BadgeStyle);
            Widen(appearance.Order?.PriceText, UITextCapacity.All);
            Widen(appearance.OrderCompleted?.OrderNumber, UITextCapacity.All & ~(UITextCapacity.BackColor | UITextCapacity.FontSize));
            Widen(appearance.Payment?.Total, UITextCapacity.All & ~(UITextCapacity.BackColor | UITextCapacity.FontSize));
            Widen(appearance.PaymentModeSelection?.TotalDueLabel, UITextCapacity.All & ~(UITextCapacity.BackColor | UITextCapacity.FontSize));
            Widen(appearance.PaymentModeSelection?.KioskPaymentButton?.Text, UITextCapacity.BackColor);
            Widen(appearance.Cart?.CustomizeLabel, UITextCapacity.AccentColor);
        }
    }

    /// <summary>
    /// Null targets are ignored, so a missing section leaves the config unchanged.
    /// </summary>
    private static void Widen(UITextConfig? text, UITextCapacity capacity)
    {
        if (text is not null)
            text.Capacity |= capacity;
    }

    /// <summary>
    /// Border counterpart of the text overload, with the same null rule and the same OR-only
    /// behaviour.
    /// </summary>
    private static void Widen(UIBorderConfig? border, UIBorderCapacity capacity)
    {
        if (border is not null)
            border.Capacity |= capacity;
    }

    // Assainit les bordures dynamiques de tous les overlays plein écran.
    private static void SanitizeOverlayBorders(KioskAppearancesConfig? config)
    {
        // The null guard covers direct calls; both callers shown here pass a non-null config.
        if (config is null)
            return;

        foreach (var appearance in new[] { config.Layout1Appearance, config.Layout2Appearance, config.Layout3Appearance })
            appearance?.SanitizeOverlayBorders();
    }

    /// <summary>
    /// Besides the Error guard, this method stamps the schema version and sanitizes borders before
    /// writing; on success the saved object becomes the cache.
    /// </summary>
    public async Task<ApiResult<BlobData>> SaveKioskAppearancesConfigAsync(KioskAppearancesConfig config)
    {
        // Refuser la sauvegarde si le chargement a échoué : sinon le blob existant serait écrasé par la valeur de repli.
        if (_AppearancesLoadState == EConfigLoadState.Error)
            return ApiResult<BlobData>.Failure("Chargement de la config Appearances en échec : sauvegarde bloquée pour ne pas écraser le blob existant.");

        // Un blob sans version mais portant un thème sur une appearance est marqué SchemaVersion=1.
        if (config.SchemaVersion == 0)
        {
            // The first non-null theme is taken in the order Layout1, Layout2, Layout3. For
            // example, if only Layout3 has a theme, SchemaVersion becomes 1; a non-zero version is
            // never changed here.
            var detected = config.Layout1Appearance?.Theme ?? config.Layout2Appearance?.Theme ?? config.Layout3Appearance?.Theme;
            if (detected is not null)
                config.SchemaVersion = 1;
        }

        // Sanitizing again here covers borders edited after the load-time pass, so the stored blob
        // holds sanitized values.
        SanitizeOverlayBorders(config);

        // On failure the cache and load state are left as they were.
        var result = await SaveConfigAsync(config, "Appearances");
        if (result.IsSuccess)
        {
            _KioskAppearancesConfig = config;
            _AppearancesLoadState = EConfigLoadState.Loaded;
        }
        return result;
    }

    #endregion

    #region KioskAppearanceConfig

    /// <summary>
    /// forceReload reloads and re-migrates the whole Appearances blob, not just the one mode that
    /// is requested.
    /// </summary>
    public KioskAppearanceConfig GetKioskAppearanceConfig(EKioskAppearanceMode appearanceMode, bool forceReload = false)
    {
        var appearances = GetKioskAppearancesConfig(forceReload);
        return appearances.GetAppearance(appearanceMode);
    }

    public async Task<KioskAppearanceConfig> GetKioskAppearanceConfigAsync(EKioskAppearanceMode appearanceMode, bool forceReload = false)
    {
        var appearances = await GetKioskAppearancesConfigAsync(forceReload);
        return appearances.GetAppearance(appearanceMode);
    }

    #endregion

    #region Generic Load/Save

    /// <summary>
    /// Maps the API result to a state: a null or failed result whose message starts with "404" is
    /// NotFound, any other failure is Error, success with null Data is NotFound. A null
    /// deserializer result or a thrown exception is Error.
    /// </summary>
    private async Task<(T? Value, EConfigLoadState LoadState)> LoadConfigAsync<T>(string configKey) where T : BaseObject
    {
        var result = await _BlobDataService.GetBlobDataApiAsync($"KioskConfig_{configKey}");
        // Comparing to true also catches a null result, which then gets a null message and is
        // treated as Error.
        if (result?.IsSuccess != true)
        {
            // Distinction 404 (true absence) vs autre erreur réseau/API
            var is404 = result?.ErrorMessage?.StartsWith("404") == true;
            return (null, is404 ? EConfigLoadState.NotFound : EConfigLoadState.Error);
        }
        if (result.Data?.Data == null)
            return (null, EConfigLoadState.NotFound);

        var json = ToString(result.Data.Data);
        try
        {
            var value = ObjectHelper.DeserializeObject<T>(json);
            // A successful read that deserializes to null counts as Error, so it is blocked from
            // being overwritten instead of being taken as absent.
            return value != null ? (value, EConfigLoadState.Loaded) : (null, EConfigLoadState.Error);
        }
        catch (Exception deserializeEx)
        {
            _Logger.LogWarning(deserializeEx, "Failed to deserialize {ConfigKey} config", configKey);
            return (null, EConfigLoadState.Error);
        }
    }

    /// <summary>
    /// The "KioskConfig_" prefix matches LoadConfigAsync, so a saved key can be read back. Unlike
    /// the typed save methods, this public method neither checks the load state nor updates the
    /// cache.
    /// </summary>
    public async Task<ApiResult<BlobData>> SaveConfigAsync<T>(T config, string configKey) where T : BaseObject
    {
        if (config is null)
            return ApiResult<BlobData>.Failure("Config is null");

        var serialized = ObjectHelper.SerializeObject(config);
        // An empty serialized string becomes an empty byte array rather than null.
        var data = ToBytes(serialized);

        var blobData = new BlobData
        {
            Code = $"KioskConfig_{configKey}",
            Category = "KioskConfig",
            Name = $"Config {configKey}",
            Data = data,
            xModifiedDate = DateTime.Now,
            xFlags = 1
        };

        // Config blobs and website ZIPs use SaveKioskConfigBlobDataApiAsync, while image blobs use
        // SaveBlobDataApiAsync.
        return await _BlobDataService.SaveKioskConfigBlobDataApiAsync(blobData);
    }

    #endregion

    #region LoadAll / SaveAll

    /// <summary>
    /// Loads App, then Appearances, one after the other; each call updates its own cache or
    /// fallback and its own state.
    /// </summary>
    public async Task LoadAllConfigsAsync(bool forceReload = false)
    {
        await GetKioskAppConfigAsync(forceReload);
        await GetKioskAppearancesConfigAsync(forceReload);
    }

    public async Task<ApiResult<bool>> SaveAllAsync()
    {
        // Only cached configs are saved; fallbacks from a failed load are never in these fields,
        // so they are never written here. Both are saved before a failed save is reported.
        var appResult = _KioskAppConfig is not null ? await SaveKioskAppConfigAsync(_KioskAppConfig) : null;
        var appearancesResult = _KioskAppearancesConfig is not null ? await SaveKioskAppearancesConfigAsync(_KioskAppearancesConfig) : null;
        // When both saves fail, the App message is reported. For example, App failing with "A" and
        // Appearances with "B" returns "A"; if both cache fields are null, nothing is written and
        // the result is Success.
        var failed = appResult is { IsSuccess: false } ? appResult : appearancesResult is { IsSuccess: false } ? appearancesResult : null;
        return failed is null
            ? ApiResult<bool>.Success(true)
            : ApiResult<bool>.Failure(failed.ErrorMessage ?? "Échec de l'enregistrement de la configuration.");
    }

    /// <summary>
    /// Deletes the KioskImage and WebPublish blob categories, then writes default configs; an
    /// exception from any step is returned as Failure with its message.
    /// </summary>
    public async Task<ApiResult<bool>> ResetAllConfigsAsync()
    {
        try
        {
            await _BlobDataService.DeleteAllBlobFilesAsync("KioskImage");
            await _BlobDataService.DeleteAllBlobFilesAsync("WebPublish");
            // Sets both states to NotFound, so the Error guard inside the typed saves cannot block
            // the default configs from being written.
            ResetAllConfigs();
            // A failed config write is returned as Failure, as are thrown exceptions.
            return await SaveAllAsync();
        }
        catch (Exception ex)
        {
            return ApiResult<bool>.Failure(ex.Message, ex);
        }
    }

    /// <summary>
    /// Works on the Appearances object returned by GetKioskAppearancesConfigAsync, cached or
    /// freshly loaded. It replaces only the given mode's appearance and then saves the whole
    /// object.
    /// </summary>
    public async Task ResetAppearanceForModeAsync(EKioskAppearanceMode mode, KioskThemeConfig? screenTheme = null)
    {
        var appearancesConfig = await GetKioskAppearancesConfigAsync();

        var existing = appearancesConfig.GetAppearance(mode);
        if (existing is not null)
        {
            await DeleteAppearanceImagesAsync(existing);
            // Any exception from the ZIP delete is ignored so the reset continues.
            try{ await DeleteWebSiteZipAsync(mode); }catch{}
        }

        var newAppearance = KioskAppearanceConfig.CreateDefault(mode);
        // The new appearance is placed in the config before it is themed; the changes below are
        // made to that same object, which is then saved.
        appearancesConfig.SetAppearance(newAppearance, mode);

        if (screenTheme is not null)
        {
            newAppearance.ApplyTheme(screenTheme);
        }
        // The white palette is applied after the optional screen theme, so it is the last colour
        // step applied.
        newAppearance.ApplyPalette(ColorPalette.WhitePalette);

        await SaveKioskAppearancesConfigAsync(appearancesConfig);
    }

    /// <summary>
    /// Only direct public instance properties of each listed section whose value is a UIImageConfig
    /// are visited; nested objects and collections inside a section are not searched.
    /// </summary>
    private async Task DeleteAppearanceImagesAsync(KioskAppearanceConfig appearance)
    {
        // Casting the first element gives the array the type object?[], so sections of different
        // types fit in one list.
        var sections = new[]
        {
            (object?)appearance.General, appearance.Welcome, appearance.Order, appearance.Cart,
            appearance.ProductDescription, appearance.ProductModifier, appearance.ProductSet,
            appearance.OrderModeSelection,
            appearance.PaymentModeSelection, appearance.Payment, appearance.CancelConfirmation,
            appearance.ItemUpSell, appearance.CheckoutUpSell, appearance.OrderCompleted, appearance.Toast,
            appearance.InactivityDialog, appearance.Confirmation, appearance.ProductAdjective
        };

        foreach (var section in sections)
        {
            if (section is null) continue;
            var properties = section.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (var prop in properties)
            {
                if (!prop.CanRead) continue;
                // The type pattern skips null values and properties of any other type in one test.
                if (prop.GetValue(section) is not UIImageConfig imageConfig) continue;
                if (string.IsNullOrEmpty(imageConfig.Source)) continue;
                // Source is used as the blob code to delete; DeleteKioskImageAsync already catches
                // and logs its own errors.
                try{ await DeleteKioskImageAsync(imageConfig.Source); }catch{}
            }
        }
    }

    #endregion

    #region Cache Management

    /// <summary>
    /// Resets both states to NotFound, so the next getter call reloads from the API and a save made
    /// right after is not blocked.
    /// </summary>
    public void ClearCache()
    {
        _KioskAppConfig = null;
        _KioskAppearancesConfig = null;
        _KioskAppConfigFallback = null;
        _KioskAppearancesConfigFallback = null;
        _AppConfigLoadState = EConfigLoadState.NotFound;
        _AppearancesLoadState = EConfigLoadState.NotFound;
    }

    /// <summary>
    /// Defaults go into the cache fields, not the fallbacks; because the getters check the cache
    /// first, they return these defaults.
    /// </summary>
    private void ResetAllConfigs()
    {
        _KioskAppConfig = KioskAppConfig.CreateDefault();
        _KioskAppearancesConfig = KioskAppearancesConfig.CreateDefault();
        _AppConfigLoadState = EConfigLoadState.NotFound;
        _AppearancesLoadState = EConfigLoadState.NotFound;
    }

    #endregion

    #region Image Management

    /// <summary>
    /// For example, with BlobKey K and file name "Photo.JPG" the code is "K.jpg"; a file name
    /// without an extension gives plain K.
    /// </summary>
    public string GetFullBlobCodeForKioskImage(UIImageKey kioskImageKey, string fileName)
    {
        var extension = Path.GetExtension(fileName);
        return kioskImageKey.BlobKey + extension?.ToLower();
    }

    /// <summary>
    /// The caller supplies the full blob code; the UIImageKey overload below derives the code with
    /// GetFullBlobCodeForKioskImage.
    /// </summary>
    public async Task<ApiResult<BlobData>> SaveKioskImageAsync(string blobCode, byte[] data, string fileName)
    {
        var blobData = BuildKioskImageBlobData(blobCode, data, fileName);
        return await _BlobDataService.SaveBlobDataApiAsync(blobData, true);
    }

    public async Task<ApiResult<BlobData>> SaveKioskImageAsync(UIImageKey kioskImageKey, byte[] data, string fileName)
    {
        var blobCode = GetFullBlobCodeForKioskImage(kioskImageKey, fileName);
        var blobData = BuildKioskImageBlobData(blobCode, data, fileName);
        return await _BlobDataService.SaveBlobDataApiAsync(blobData, true);
    }

    #endregion

    #region WebSite ZIP Management

    /// <summary>
    /// One ZIP blob per mode, named from the enum value's text, so saving again for the same mode
    /// writes to the same code.
    /// </summary>
    public static string GetWebSiteBlobCode(EKioskAppearanceMode mode) =>
        $"KioskConfig_WebSite_{mode}";

    public async Task<ApiResult<BlobData>> SaveWebSiteZipAsync(EKioskAppearanceMode mode, byte[] zipData)
    {
        // Null or zero-length data is rejected before any API call.
        if (zipData is null || zipData.Length == 0)
            return ApiResult<BlobData>.Failure("Données de site vides");

        var blobData = new BlobData
        {
            Code = GetWebSiteBlobCode(mode),
            Category = "KioskConfig",
            Name = $"Site d'attente {mode}",
            Data = zipData,
            xModifiedDate = DateTime.Now,
            xFlags = 1
        };

        return await _BlobDataService.SaveKioskConfigBlobDataApiAsync(blobData);
    }

    /// <summary>
    /// Lit le ZIP de site associé à un mode + la date de dernière modification du blob.
    /// </summary>
    /// <param name="mode">Mode d'apparition du site recherché.</param>
    /// <returns>Le ZIP brut et son <c>DateTime</c> de modification, ou <c>null</c> si absent.</returns>
    public async Task<(byte[] zipData, DateTime modifiedDate)?> GetWebSiteZipAsync(EKioskAppearanceMode mode)
    {
        // Returns null on a null or failed result and on null or empty data; otherwise it returns
        // the bytes with the blob's own modification date.
        var blobCode = GetWebSiteBlobCode(mode);
        var result = await _BlobDataService.GetBlobDataApiAsync(blobCode);
        if (result?.IsSuccess == true)
        {
            var data = result.Data?.Data;
            if (data is not null && data.Length > 0)
                return (data, result.Data!.xModifiedDate);
        }
        return null;
    }

    public async Task<bool> DeleteWebSiteZipAsync(EKioskAppearanceMode mode)
    {
        var blobCode = GetWebSiteBlobCode(mode);
        var result = await _BlobDataService.DeleteBlobDataApiAsync(blobCode);
        // A null result counts as false.
        return result?.IsSuccess ?? false;
    }

    #endregion

    #region Kiosk Image Management
    /// <summary>
    /// Empty codes are ignored, and exceptions are logged rather than rethrown, so loops such as
    /// DeleteAppearanceImagesAsync keep going.
    /// </summary>
    public async Task DeleteKioskImageAsync(string blobCode)
    {
        if (string.IsNullOrEmpty(blobCode))
            return;

        try
        {
            await _BlobDataService.DeleteBlobFileAsync(blobCode);
            _Logger.LogInformation("Kiosk image deleted from DB and disk: {Code}", blobCode);
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Error deleting kiosk image: {Code}", blobCode);
        }
    }

    /// <summary>
    /// Same log-and-continue handling as the single-image delete, applied to the whole KioskImage
    /// category.
    /// </summary>
    public async Task DeleteAllKioskImagesAsync()
    {
        try
        {
            await _BlobDataService.DeleteAllBlobFilesAsync("KioskImage");
            _Logger.LogInformation("All kiosk images deleted.");
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Error deleting all kiosk images.");
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Image blobs use the KioskImage category with the original file name as Name; the blob code
    /// is supplied by the caller.
    /// </summary>
    private BlobData BuildKioskImageBlobData(string blobCode, byte[] data, string fileName)
    {
        return new BlobData
        {
            Data = data,
            Category = "KioskImage",
            xModifiedDate = DateTime.Now,
            xFlags = 1,
            Code = blobCode,
            Name = fileName
        };
    }

    /// <summary>
    /// Null or empty input gives an empty array; other strings are UTF-8 encoded, mirroring
    /// ToString below.
    /// </summary>
    private byte[] ToBytes(string? serialized)
    {
        if (string.IsNullOrEmpty(serialized))
            return Array.Empty<byte>();
        return Encoding.UTF8.GetBytes(serialized);
    }

    /// <summary>
    /// Null or empty bytes give an empty string; other bytes are decoded as UTF-8, as written by
    /// ToBytes.
    /// </summary>
    private string ToString(byte[]? bytes)
    {
        if (bytes is null || bytes.Length == 0)
            return string.Empty;
        return Encoding.UTF8.GetString(bytes);
    }

    #endregion
}
