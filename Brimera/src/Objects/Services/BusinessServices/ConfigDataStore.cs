/*
 * Keeps, for each establishment, the configuration object fetched from the server API, its
 * products, and the system configuration states of the server machine and of this POS machine.
 * Each establishment is keyed by CachePosId. The configuration object and one entry per product
 * live in the memory cache, all bound to one cancellation source so that evicting it expires them
 * together. States and lazily built managers live in a SystemConfigurationCache per key.
 * ReloadConfigObjectApiAsync fetches the configuration, runs Cache and RefreshBusinessContext,
 * then loads the server machine states and the POS machine states. After each await it checks a
 * generation counter that ClearCache and Invalidate advance, and getters built on GetConfigObject
 * throw when nothing is loaded.
 */
using System.Collections.Concurrent;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Licences;
using Brimera.TechnicalServices;

using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace Brimera.Objects.Services.BusinessServices;

public class ConfigDataStore
{
    private readonly UniversalApiService _UniversalApiService;
    private readonly IPosMachineContext _PosMachineContext;
    private readonly IMemoryCache _MemoryCache;
    private readonly ILogger<ConfigDataStore> _Logger;
    /// <summary>
    /// Optional. When it is null, this store also writes process-wide values
    /// (SystemConfig.RenriLiaVersion, SalesOrderDetailLevel.LevelNames) and takes the establishment
    /// from the loaded configuration.
    /// </summary>
    private readonly IBusinessContextAccessor? _BusinessContextAccessor;
    /// <summary>
    /// Resolves the cache of the currently designated establishment on each access and creates an
    /// empty one on first use. Without an establishment, every caller shares the entry under the
    /// empty string key. Each read re-evaluates CachePosId, so two reads can return different
    /// objects if the establishment changes between them.
    /// </summary>
    private SystemConfigurationCache CurrentSystemConfigurationCache
    {
        get => _SystemConfigurationCaches.GetOrAdd(CachePosId ?? string.Empty, _ => new SystemConfigurationCache());
        set => _SystemConfigurationCaches[CachePosId ?? string.Empty] = value;
    }

    // Caches de paramètres, un par établissement.
    private readonly ConcurrentDictionary<string, SystemConfigurationCache> _SystemConfigurationCaches = new();

    // Une génération par établissement, conservée hors du cache mémoire : l'entrée
    // peut expirer là où la génération non (ClearCache). Un callback périmé verrait
    // le compteur là où il l'a laissé.
    private readonly ConcurrentDictionary<string, int> _Generations = new();

    public ConfigDataStore(IPosMachineContext posMachineContext, UniversalApiService universalApiService, IMemoryCache memoryCache, ILogger<ConfigDataStore> logger, IBusinessContextAccessor? businessContextAccessor = null)
    {
        _UniversalApiService = universalApiService;
        _PosMachineContext = posMachineContext;
        _MemoryCache = memoryCache;
        _Logger = logger;
        _BusinessContextAccessor = businessContextAccessor;
    }

    /// <summary>
    /// The accessor's context is used when it is non-null, otherwise BusinessContext.Current.
    /// CachePosId likewise prefers the accessor's PosId and falls back to the web API id or the
    /// entity id only when that PosId is null.
    /// </summary>
    public BusinessContext Context => _BusinessContextAccessor?.Context ?? BusinessContext.Current;

    // Établissement d'accès désigné, utilisé comme clé des caches.
    private string? CachePosId => _BusinessContextAccessor?.PosId ?? (Context.UseWebApiConnection ? Context.WebApiPosId : Context.BusinessEntityPosId);

    /// <summary>
    /// patient selects the Patient HTTP client configuration for the configuration request only;
    /// the two state loads use the default call. The same ApiResult object is returned in every
    /// case, with IsSuccess turned false on abandon or on a failed state load. Reloaded is not
    /// raised on those paths.
    /// </summary>
    public async Task<ApiResult<Brimera.Objects.ConfigObject>> ReloadConfigObjectApiAsync(bool patient = false)
    {
        // The context, establishment and generation are captured before the first await, so
        // IsObsolete can tell whether any of them moved while the request was in flight.
        BusinessContext origin = Context;
        string? originPosId = CachePosId;
        int originGeneration = GenerationOf(originPosId);

        //Load/Cache ConfigObject
        ApiResult<Brimera.Objects.ConfigObject> apiResult = await _UniversalApiService.
            ExecuteGetWithId<Brimera.Objects.ConfigObject>
            ("/Config/ConfigObject", string.Empty, "gzip",
            patient ? EHttpClientConfiguration.Patient : EHttpClientConfiguration.Default);

        // A failed or empty response is returned unchanged, and no cache has been touched at that
        // point.
        if (apiResult.IsSuccess && apiResult.Data is not null)
        {
            // Les awaits ne conservent pas l'établissement d'origine : s'il a changé
            // ou si sa configuration a été invalidée pendant l'attente, la réponse est
            // abandonnée et l'établissement devenu courant obtient son propre
            // rechargement.
            if (IsObsolete(origin, originPosId, originGeneration))
            {
                // At this first check nothing has been cached yet. At the two later checks, the
                // configuration and the business context have already been replaced.
                return Abandon(apiResult);
            }

            Cache(apiResult.Data);

            // Cache() peut avoir changé l'établissement désigné.
            originPosId = CachePosId;
            // Cache evicts but does not bump the generation, so re-reading the counter gives its
            // value under the possibly new key. Without re-reading the key, the next IsObsolete
            // would treat the establishment set by Cache as a change and abandon a valid reload.
            originGeneration = GenerationOf(originPosId);

            // Reads the configuration just cached, through GetConfigObject, and builds the booking
            // manager from it.
            RefreshBusinessContext();

            //Synchronise current car version
            if (_BusinessContextAccessor is null)
            {
                // Written only when no accessor is present; with an accessor, the global version
                // is left as it is.
                SystemConfig.RenriLiaVersion = apiResult.Data!.Version;
            }

            // The state loads write into this captured object, not into whatever
            // CurrentSystemConfigurationCache resolves to after the await. If ClearCache swaps it
            // in the meantime, the generation check below discards the result.
            SystemConfigurationCache states = CurrentSystemConfigurationCache;
            //load ServerPosMachineSystemConfigurationStates
            ApiResult<List<SystemConfigurationState>?> serverPosMachineSystemConfigurationStatesLoadResult = await LoadServerPosMachineSystemConfigurationStatesAsync(states);

            if (IsObsolete(origin, originPosId, originGeneration))
            {
                return Abandon(apiResult);
            }

            if (serverPosMachineSystemConfigurationStatesLoadResult.IsSuccess && serverPosMachineSystemConfigurationStatesLoadResult.Data is not null)
            {
                // When SystemConfig.IsCarreManager is true, the POS machine states are not loaded,
                // and Reloaded is raised with only the server states in place.
                if (SystemConfig.IsCarreManager)
                {
                    Reloaded?.Invoke();
                    
                    return apiResult;
                }

                //Load PosMachineSystemConfigurationStates
                ApiResult<List<SystemConfigurationState>?> posMachineSystemConfigurationStatesLoadResult = await LoadPosMachineSystemConfigurationStatesAsync(states);

                if (IsObsolete(origin, originPosId, originGeneration))
                {
                    return Abandon(apiResult);
                }

                if (posMachineSystemConfigurationStatesLoadResult.IsSuccess && posMachineSystemConfigurationStatesLoadResult.Data is not null)
                {
                    Reloaded?.Invoke();
                    
                    return apiResult;
                }
                else
                {
                    // The configuration stays cached; only the result reports the failure,
                    // carrying the inner load's message in a new exception.
                    apiResult.IsSuccess = false;
                    apiResult.ErrorMessage = "Failed to load PosMachineSystemConfigurationStates";
                    apiResult.Exception = new(posMachineSystemConfigurationStatesLoadResult.ErrorMessage);
                    return apiResult;
                }
            }
            else
            {
                apiResult.IsSuccess = false;
                apiResult.ErrorMessage = "Failed to load ServerPosMachineSystemConfigurationStates";
                apiResult.Exception = new(serverPosMachineSystemConfigurationStatesLoadResult.ErrorMessage);
                return apiResult;
            }
        }
        else
        {
            return apiResult;
        }
    }

    // Déclenché une fois le rechargement réellement appliqué, après le chargement
    // des paramètres des machines. Ne se déclenche pas sur les chemins d'échec.
    public event Action? Reloaded;

    // Génération courante d'un établissement, 0 s'il n'a jamais été invalidé.
    private int GenerationOf(string? posId) => _Generations.TryGetValue(posId ?? string.Empty, out int generation) ? generation : 0;

    /// <summary>
    /// Returns true when the context object differs from the one seen at the start, when a
    /// designated establishment was replaced by another, or when its generation moved. Example:
    /// originGeneration is 0, ClearCache runs during the await and Bump sets the counter to 1, so 1
    /// != 0 and the response is dropped.
    /// </summary>
    private bool IsObsolete(BusinessContext origin, string? originPosId, int originGeneration)
    {
        if (Context != origin)
        {
            return true;
        }

        // Sans établissement désigné, seule la génération est comparée.
        return (!string.IsNullOrWhiteSpace(originPosId) && CachePosId != originPosId) || GenerationOf(originPosId) != originGeneration;
    }

    /// <summary>
    /// Only IsSuccess and ErrorMessage change; Data still holds the fetched configuration.
    /// </summary>
    private static ApiResult<Brimera.Objects.ConfigObject> Abandon(ApiResult<Brimera.Objects.ConfigObject> apiResult)
    {
        apiResult.IsSuccess = false;
        apiResult.ErrorMessage = "Rechargement abandonné : l'établissement a changé ou sa configuration a été invalidée pendant l'attente";
        return apiResult;
    }

    /// <summary>
    /// Returns null when nothing is loaded. The state lists are new arrays built from the
    /// dictionaries' values, so later additions to the live dictionaries do not show in the
    /// snapshot, but the ConfigObject and the state objects are shared references.
    /// </summary>
    public ConfigSnapshot? Snapshot()
    {
        if (!TryGetConfigObject(out var configObject))
        {
            return null;
        }
        return new ConfigSnapshot
        {
            ConfigObject = configObject!,
            ServerPosMachineStates = [.. CurrentSystemConfigurationCache.ServerPosMachineSystemConfigurationStates.Values],
            PosMachineStates = [.. CurrentSystemConfigurationCache.PosMachineSystemConfigurationStates.Values]
        };
    }

    /// <summary>
    /// Cache installs a fresh SystemConfigurationCache, so the managers are rebuilt from the
    /// snapshot and the two dictionaries below land in that fresh cache. ToDictionary throws if two
    /// states share an item code.
    /// </summary>
    public void Restore(ConfigSnapshot snapshot)
    {
        // The server clock offset does not age with the snapshot, so the current one is kept.
        var serverDateOffset = Context.ServerDateOffset;
        Cache(snapshot.ConfigObject);
        RefreshBusinessContext();
        // RefreshBusinessContext recomputed the offset from the snapshot's old ServerDate, so the
        // saved value is written back after it.
        Context.ServerDateOffset = serverDateOffset;

        SystemConfig.RenriLiaVersion = snapshot.ConfigObject.Version;
        CurrentSystemConfigurationCache.ServerPosMachineSystemConfigurationStates = snapshot.ServerPosMachineStates.ToDictionary(it => it.SystemConfigurationItemCode);
        CurrentSystemConfigurationCache.PosMachineSystemConfigurationStates = snapshot.PosMachineStates.ToDictionary(it => it.SystemConfigurationItemCode);
    }

    /// <summary>
    /// Throws a plain Exception when no establishment is designated or when its entry was evicted
    /// or has expired.
    /// </summary>
    public ConfigObject GetConfigObject()
    {
        if (!TryGetConfigObject(out ConfigObject? configObject) || configObject is null)
        {
            throw new Exception("ConfigObject not found in cache");
        }
        return configObject;
    }

    /// <summary>
    /// A blank establishment id makes this return false without consulting the memory cache.
    /// </summary>
    public bool TryGetConfigObject(out Brimera.Objects.ConfigObject? value)
    {
        string? posId = CachePosId;
        value = null;
        return !string.IsNullOrWhiteSpace(posId) && _MemoryCache.TryGetValue(ConfigDataStoreCacheKeys.ConfigObject(posId), out value);
    }

    public bool IsConfigObjectLoaded
    {
        get
        {
            return TryGetConfigObject(out _);
        }
    }

    // Remplace la configuration de l'établissement de l'instance en cours. Les caches
    // des autres établissements restent en mémoire : ils ne sont rechargés qu'à leur
    // propre prochain chargement, au lieu d'être vidés par l'arrivée d'une nouvelle
    // configuration.
    private void Cache(Brimera.Objects.ConfigObject configObject)
    {
        // Sans accesseur, l'établissement d'accès suit la configuration auto-chargée.
        if (_BusinessContextAccessor is null && !Context.UseWebApiConnection)
        {
            // This assignment changes CachePosId, which reads BusinessEntityPosId when there is no
            // accessor and no web API connection, so the key is read only after it.
            Context.BusinessEntityPosId = configObject.PosId;
        }

        string? posId = CachePosId;
        // Eviction, the new cancellation source and the new entries are all done under the lock on
        // the memory cache object, which Evict and both product refresh methods also take. Those
        // refreshes therefore never interleave with a half-replaced catalogue.
        lock (_MemoryCache)
        {
            // Les entrées de la génération remplacée sont retirées avant d'être
            // substituées.
            Evict(posId);

            // Must follow Evict. Evict removed the old cancellation source, so GetOrCreate makes a
            // new one here; in the reverse order, the new entries would be bound to the old token
            // and expire as soon as Evict cancelled it.
            MemoryCacheEntryOptions memoryCacheEntryOptions = CreateCacheEntryOptions(posId);
            _MemoryCache.Set(ConfigDataStoreCacheKeys.ConfigObject(posId), configObject, memoryCacheEntryOptions);

            // Drops the states and managers derived from the previous configuration; the reload
            // refills the state dictionaries afterwards.
            this.CurrentSystemConfigurationCache = new SystemConfigurationCache();

            foreach (Product product in configObject.Products)
            {
                // All products share these options and therefore one token, so cancelling the
                // generation removes them without enumerating them.
                _MemoryCache.Set(ConfigDataStoreCacheKeys.Product(posId, product.ProductId), product, memoryCacheEntryOptions);
            }
        }
    }

    public void ClearCache()
    {
        CurrentSystemConfigurationCache = new SystemConfigurationCache();

        // Date le cache : un rechargement dont les réponses partaient avant cette
        // invalidation et aboutissent après n'y réintroduit pas un cache périmé.
        // Sans établissement désigné, seule la génération est avancée.
        string? posId = CachePosId;
        if (!string.IsNullOrWhiteSpace(posId))
        {
            Invalidate(posId);
        }
        else
        {
            // Without an establishment, this only advances the counter under the empty key, the
            // same key GenerationOf uses for a null id. A reload started without an establishment
            // is still abandoned, and no memory cache entry is evicted.
            Bump(posId);
        }
    }

    private void Bump(string? posId)
    {
        // An id that was never bumped goes from the implicit 0 to 1; each later call adds one.
        _Generations.AddOrUpdate(posId ?? string.Empty, 1, (_, generation) => generation + 1);
    }

    // Rejette les réponses en cours de route et expire le cache d'un établissement.
    public void Invalidate(string posId)
    {
        // Accepts any establishment id, not only the current one. Through Evict, this instance's
        // SystemConfigurationCache for that id is dropped as well.
        Bump(posId);
        Evict(posId);
    }

    private void Evict(string? posId)
    {
        string generationKey = ConfigDataStoreCacheKeys.Generation(posId);
        lock (_MemoryCache)
        {
            // The source exists only once CreateCacheEntryOptions has run for this id. When it is
            // absent, only the ConfigObject entry and the state cache are removed.
            if (_MemoryCache.TryGetValue(generationKey, out CancellationTokenSource? generation))
            {
                // Cancelling fires the CancellationChangeToken of every entry created with this
                // generation's options, and the memory cache then treats those entries as expired.
                // The source is removed before disposal, so the next GetOrCreate creates a fresh
                // one.
                generation!.Cancel();
                _MemoryCache.Remove(generationKey);
                generation.Dispose();
            }

            // L'annulation de la génération fait expirer les produits ; ConfigObject
            // est retiré directement.
            _MemoryCache.Remove(ConfigDataStoreCacheKeys.ConfigObject(posId));
            // Removing the entry rather than resetting it lets the next
            // CurrentSystemConfigurationCache read create an empty one.
            _SystemConfigurationCaches.TryRemove(posId ?? string.Empty, out _);
        }
    }

    // Les entrées sont associées à la génération de leur établissement : son expiration
    // suffit à tout retirer du cache. La durée de vie absolue ne reste qu'un garde-fou.
    private MemoryCacheEntryOptions CreateCacheEntryOptions(string? posId)
    {
        // GetOrCreate returns the existing source for this id when there is one, so every entry
        // written between two evictions shares one token.
        CancellationTokenSource generation = _MemoryCache.GetOrCreate(ConfigDataStoreCacheKeys.Generation(posId), _ => new CancellationTokenSource());
        // The 1000-day absolute expiration is computed from local DateTime.Now when the entry is
        // written.
        return new MemoryCacheEntryOptions()
            .SetAbsoluteExpiration(DateTime.Now.AddDays(1000))
            .AddExpirationToken(new CancellationChangeToken(generation.Token));
    }

    public SystemConfigurationState GetServerPosMachineSystemConfigurationState(string code)
    {
        // Returns null, despite the non-nullable return type, when the code is absent or the
        // dictionary is null; callers must check.
        var states = CurrentSystemConfigurationCache.ServerPosMachineSystemConfigurationStates;
        if (states is not null && states.ContainsKey(code))
        {
            return states[code];
        }
        else
        {
            return null!;
        }
    }

    public SystemConfigurationState GetPosMachineSystemConfigurationState(string code)
    {
        var states = CurrentSystemConfigurationCache.PosMachineSystemConfigurationStates;
        if (states is not null && states.ContainsKey(code))
        {
            return states[code];
        }
        else
        {
            // The fallback is a new state that is not stored. Guid.Parse throws when PosMachineId
            // is not valid Guid text.
            return new SystemConfigurationState
            {
                SystemConfigurationItemCode = code,
                PosMachineId = Guid.Parse(_PosMachineContext.PosMachineId)
            };
        }
    }

    public SystemConfigurationState SetPosMachineSystemConfigurationState(SystemConfigurationState systemConfigurationState)
    {
        var states = CurrentSystemConfigurationCache.PosMachineSystemConfigurationStates;
        // Inserts or replaces by item code in the current establishment's live dictionary. When
        // that dictionary is null, nothing is stored, yet the argument is still returned.
        if (states is not null)
        {
            if (states.ContainsKey(systemConfigurationState.SystemConfigurationItemCode))
            {
                states[systemConfigurationState.SystemConfigurationItemCode] = systemConfigurationState;
            }
            else
            {
                states.Add(systemConfigurationState.SystemConfigurationItemCode, systemConfigurationState);
            }
        }
        return systemConfigurationState;
    }

    private async Task<ApiResult<List<SystemConfigurationState>>> LoadPosMachineSystemConfigurationStatesAsync(SystemConfigurationCache states)
    {
        // Without a machine id, the load succeeds with an empty list and leaves the existing
        // dictionary untouched, so the reload goes on as a success.
        string? posMachineId = (_PosMachineContext.IsPosMachineIdSet()) ? _PosMachineContext.PosMachineId : null;
        if (string.IsNullOrEmpty(posMachineId))
        {
            return ApiResult<List<SystemConfigurationState>>.Success([]);
        }

        ApiResult<List<SystemConfigurationState>?> apiResult = await _UniversalApiService.ExecuteGetWithId<List<SystemConfigurationState>?>
            ("/SystemConfigurationState/PosMachineSystemConfigurationStates", $"{posMachineId}", "app/json");

        if (apiResult.IsSuccess && apiResult.Data is not null)
        {
            // The dictionary is replaced only on a successful non-null response; ToDictionary
            // throws on duplicate item codes.
            states.PosMachineSystemConfigurationStates = apiResult.Data.ToDictionary(it => it.SystemConfigurationItemCode); ;
        }
        return apiResult!;
    }

    private async Task<ApiResult<List<SystemConfigurationState>>> LoadServerPosMachineSystemConfigurationStatesAsync(SystemConfigurationCache states)
    {
        // Depends on the configuration being cached, since GetServerPosMachine reads it through
        // GetConfigObject. When no machine matches the server name, the load fails without sending
        // a request.
        PosMachine? posMachine = GetServerPosMachine();
        if (posMachine is not null)
        {
            // Calls the same endpoint as the POS machine load, with the server machine's id, and
            // fills the server dictionary instead.
            string? posMachineId = posMachine.PosMachineId.ToString();

            ApiResult<List<SystemConfigurationState>?> apiResult = await _UniversalApiService.ExecuteGetWithId<List<SystemConfigurationState>?>
                ("/SystemConfigurationState/PosMachineSystemConfigurationStates", $"{posMachineId}", "app/json");

            if (apiResult.IsSuccess && apiResult.Data is not null)
            {
                states.ServerPosMachineSystemConfigurationStates = apiResult.Data.ToDictionary(it => it.SystemConfigurationItemCode); ;
            }
            return apiResult!;
        }
        return ApiResult<List<SystemConfigurationState>>.Failure("ServerPosMachine not found");
    }

    public Product? GetProduct(Guid productId)
    {
        // Reads the memory cache without the lock. Null comes back for no establishment, an
        // unknown id, or an entry that expired with its generation.
        string? posId = CachePosId;
        if (string.IsNullOrWhiteSpace(posId))
        {
            return null;
        }
        string key = ConfigDataStoreCacheKeys.Product(posId, productId);
        if (_MemoryCache.TryGetValue(key, out Product? product))
        {
            return product;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Works on a copy of the product array. A non-null update replaces the product with the same
    /// id, a null one removes it, and an update with an unknown id is appended. The new array is
    /// assigned back to the cached ConfigObject, and the dedicated entry is keyed by the old
    /// product's id. Unlike RefreshCachedProducts, there is no date check and no event.
    /// </summary>
    public Product? RefreshCachedProduct(Product product, Product? updatedProduct)
    {
        lock (_MemoryCache)
        {
            Brimera.Objects.ConfigObject configObject = GetConfigObject();
            List<Product> products = configObject.Products.ToList();
            int index = products.FindIndex(it => it.ProductId == product.ProductId);

            if (index >= 0)
            {
                if (updatedProduct is not null)
                {
                    products[index] = updatedProduct;
                }
                else
                {
                    products.RemoveAt(index);
                }
            }
            else if (updatedProduct is not null)
            {
                products.Add(updatedProduct);
            }
            configObject.Products = products.ToArray();

            string? posId = CachePosId;
            string key = ConfigDataStoreCacheKeys.Product(posId, product.ProductId);
            if (updatedProduct is not null)
            {
                _MemoryCache.Set(key, updatedProduct, CreateCacheEntryOptions(posId));
            }
            else
            {
                // After this removal, GetProduct returns null for the id.
                _MemoryCache.Remove(key);
            }
        }
        return updatedProduct;
    }

    // Déclenché après le remplacement du cache, avec les seuls produits réellement
    // adoptés.
    public event Action<IReadOnlyCollection<Guid>>? ProductsRefreshed;

    // Les produits absents du cache sont ignorés. Un lot contenant plusieurs fois un
    // même produit retient celui de date la plus tardive, quel que soit l'ordre
    // d'arrivée. Un produit n'est remplacé que s'il est plus récent que celui du
    // cache ; force ignore la comparaison de date.
    // expectedCatalog évite d'écraser un chargement plus récent qui a remplacé l'objet.
    public IReadOnlyCollection<Guid> RefreshCachedProducts(IEnumerable<Product> updatedProducts, bool force = false, object? expectedCatalog = null)
    {
        List<Product> appliedProducts = [];
        Guid[] appliedProductIds;
        lock (_MemoryCache)
        {
            // expectedCatalog is compared by reference with the cached ConfigObject. After a
            // reload has cached a new object, a batch prepared against the old one is dropped.
            if (!TryGetConfigObject(out Brimera.Objects.ConfigObject? configObject) || (expectedCatalog is not null && configObject != expectedCatalog))
            {
                return [];
            }

            // Example: a batch holding A dated 10 and A dated 12 keeps the one dated 12. With
            // equal dates, OrderBy is stable, so the later of them in the batch is kept.
            Dictionary<Guid, Product> unapplied = updatedProducts.GroupBy(it => it.ProductId).ToDictionary(it => it.Key, it => it.OrderBy(p => p.xModifiedDate).Last());
            Product[] products = configObject.Products.ToArray();
            // Walks the cached array once and stops as soon as every batch entry is matched. Batch
            // products whose ids are not in the array stay in unapplied and are discarded, never
            // added. Continuing the example: a cached A dated 11 is replaced by A dated 12, but a
            // cached A dated 12 stays, since the comparison is strictly greater unless force is
            // set.
            for (int i = 0; i < products.Length && unapplied.Count > 0; i++)
            {
                if (unapplied.Remove(products[i].ProductId, out Product? appliedProduct) && (force || appliedProduct.xModifiedDate > products[i].xModifiedDate))
                {
                    products[i] = appliedProduct;
                    appliedProducts.Add(appliedProduct);
                }
            }

            // When nothing is adopted, neither the catalogue nor the memory cache changes and
            // ProductsRefreshed is not raised.
            if (appliedProducts.Count == 0)
            {
                return [];
            }
            configObject.Products = products;

            string? posId = CachePosId;
            foreach (Product product in appliedProducts)
            {
                // Each call returns options bound to the same generation source.
                _MemoryCache.Set(ConfigDataStoreCacheKeys.Product(posId, product.ProductId), product, CreateCacheEntryOptions(posId));
            }
        }
        appliedProductIds = appliedProducts.Select(it => it.ProductId).ToArray();
        // Raised outside the lock, with the same ids that are returned.
        ProductsRefreshed?.Invoke(appliedProductIds);
        return appliedProductIds;
    }

    // Remplace les fournisseurs du produit dans la configuration en cache.
    public void RefreshProductSuppliers(Product product, Supplier[] suppliers)
    {
        // Not taken under the memory-cache lock, unlike the product refresh methods, and throws
        // when nothing is loaded. The loop runs backwards so RemoveAt does not shift entries still
        // to be checked. An empty suppliers array just removes every link for the product, and a
        // supplier listed twice yields two links.
        ConfigObject configObject = GetConfigObject();
        List<ProductSupplier> productSuppliers = configObject.ProductSuppliers.ToList();
        for (int i = productSuppliers.Count - 1; i >= 0; i--)
        {
            if (productSuppliers[i].ProductId == product.ProductId)
            {
                productSuppliers.RemoveAt(i);
            }
        }

        foreach (Supplier supplier in suppliers)
        {
            ProductSupplier productSupplier = new ProductSupplier
            {
                ProductId = product.ProductId,
                SupplierId = supplier.SupplierId
            };
            productSuppliers.Add(productSupplier);
        }

        configObject.ProductSuppliers = productSuppliers.ToArray();
    }

    public SharedPrintersSystemConfigurationStateManager GetSharedPrintersManager()
    {
        // Built on a new empty state on each call and not kept, so nothing set on it is stored by
        // this class.
        return new SharedPrintersSystemConfigurationStateManager(new SystemConfigurationState());
    }

    public PosMachine? GetServerPosMachine()
    {
        ConfigObject configObject = GetConfigObject();
        // Matches a machine whose name equals the configured server name and returns null when
        // none matches.
        return configObject.PosMachines.Where(it => it.Name == configObject.ServerPosMachine).FirstOrDefault();
    }

    private SystemConfigurationState GetPrimarySystemConfiguration(string code)
    {
        // Looks only at the business-entity states of the loaded configuration. An unknown code
        // yields a new state carrying just the code, which is not added to the configuration.
        SystemConfigurationState? booking = GetConfigObject().BusinessEntitySystemConfigurationStates.Where(it => it.SystemConfigurationItemCode == code).FirstOrDefault();
        if (booking is null)
        {
            booking = new SystemConfigurationState();
            booking.SystemConfigurationItemCode = code;
        }

        return booking;
    }

    public BookingSystemConfigurationStateManager GetBookingSystemConfiguration()
    {
        // Built once per SystemConfigurationCache and then reused. Since Cache, ClearCache and
        // Evict replace or drop that cache, the first call after a reload builds it from the new
        // configuration. The three getters below follow the same rule.
        if (CurrentSystemConfigurationCache.BookingSystemConfiguration is null)
        {
            SystemConfigurationState primaryConfiguration = GetPrimarySystemConfiguration(SystemConfigurationItem.BookingManager.Code);
            CurrentSystemConfigurationCache.BookingSystemConfiguration = new BookingSystemConfigurationStateManager(primaryConfiguration);
            return CurrentSystemConfigurationCache.BookingSystemConfiguration;
        }
        else
        {
            return CurrentSystemConfigurationCache.BookingSystemConfiguration;
        }
    }

    public CarreWebApiClientCredentialsSystemConfigurationStateManager GetCarreWebApiClientSystemConfiguration()
    {
        if (CurrentSystemConfigurationCache.CarreWebApiClientSystemConfiguration is null)
        {
            SystemConfigurationState primaryConfiguration = GetPrimarySystemConfiguration(SystemConfigurationItem.CarreWebApiClientCredentialsManager.Code);
            CurrentSystemConfigurationCache.CarreWebApiClientSystemConfiguration = new CarreWebApiClientCredentialsSystemConfigurationStateManager(primaryConfiguration);
            return CurrentSystemConfigurationCache.CarreWebApiClientSystemConfiguration;
        }
        else
        {
            return CurrentSystemConfigurationCache.CarreWebApiClientSystemConfiguration;
        }
    }

    public KeyboardNameConfigurationStateManager GetKeyboardNameManager()
    {
        if (CurrentSystemConfigurationCache.KeyboardNameConfigurationStateManager is null)
        {
            SystemConfigurationState primaryConfiguration = GetPrimarySystemConfiguration(SystemConfigurationItem.KeyboardName.Code);
            CurrentSystemConfigurationCache.KeyboardNameConfigurationStateManager = new KeyboardNameConfigurationStateManager(primaryConfiguration);
            return CurrentSystemConfigurationCache.KeyboardNameConfigurationStateManager;
        }
        else
        {
            return CurrentSystemConfigurationCache.KeyboardNameConfigurationStateManager;
        }
    }

    public ProductPageOptions GetProductPageOptions()
    {
        // Unlike the getters around it, these options are rebuilt from the configuration on every
        // call.
        return new ProductPageConfigurationStateManager(GetPrimarySystemConfiguration(SystemConfigurationItem.ProductPage.Code)).ProductPageOptions;
    }

    public BusinessConfigurationSystemConfigurationStateManager GetBusinessConfigurationSystemConfiguration()
    {
        if (CurrentSystemConfigurationCache.BusinessConfigurationSystemConfiguration is null)
        {
            SystemConfigurationState primaryConfiguration = GetPrimarySystemConfiguration(SystemConfigurationItem.BusinessConfigurationData.Code);
            CurrentSystemConfigurationCache.BusinessConfigurationSystemConfiguration = new BusinessConfigurationSystemConfigurationStateManager(primaryConfiguration);
            return CurrentSystemConfigurationCache.BusinessConfigurationSystemConfiguration;
        }
        else
        {
            return CurrentSystemConfigurationCache.BusinessConfigurationSystemConfiguration;
        }
    }

    public void RefreshBusinessContext()
    {
        // Throws through GetConfigObject when no configuration is cached; both callers run it
        // right after Cache.
        BusinessContext businessContext = Context;

        var manager = GetBookingSystemConfiguration();
        businessContext.TrzaApiUserName = manager.Config.UserName;
        businessContext.TrzaApiPassword = manager.Config.Password;
        businessContext.TrzaStoreId = manager.Config.StoreId;

        var configObject = GetConfigObject();
        // Offset of the server clock from the local clock at refresh time. Example: a ServerDate
        // of 10:05:00 against a local 10:00:00 gives +5 minutes.
        businessContext.ServerDateOffset = configObject.ServerDate - DateTime.Now;

        businessContext.ServerMachineName = configObject.ServerPosMachine;
        var serverPosMachine = configObject.PosMachines.Where(it => it.Name == configObject.ServerPosMachine).FirstOrDefault();
        businessContext.ServerMachineTag = serverPosMachine;

        if (_BusinessContextAccessor is null)
        {
            // Nom des niveaux de prix : valeur globale, renseignée uniquement sans
            // accesseur d'établissement.
            SalesOrderDetailLevel.LevelNames = new LevelNameConfigurationStateManager(GetPrimarySystemConfiguration(SystemConfigurationItem.LevelName.Code)).Names;
        }

        // A failing LicenceReader is only logged, and ServerMachineLicenceTag then keeps its
        // previous value. Without a server machine or a licence key, an empty reader is stored.
        try
        {
            if (serverPosMachine is not null && !string.IsNullOrEmpty(serverPosMachine.LicenceKey))
            {
                businessContext.ServerMachineLicenceTag = new LicenceReader(serverPosMachine.LicenceKey);
            }
            else
            {
                businessContext.ServerMachineLicenceTag = new LicenceReader(string.Empty);
            }
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "Read license");
        }

        // Only the first business entity is used; when there is none, these fields become null.
        businessContext.BusinessEntityDisplayName = configObject.BusinessEntities.FirstOrDefault()?.DisplayName;
        businessContext.BusinessEntityName = configObject.BusinessEntities.FirstOrDefault()?.Name;
        businessContext.BusinessEntityBrimeraCode = configObject.BusinessEntities.FirstOrDefault()?.BrimeraCode;
        // L'établissement désigné, pas celui de la configuration chargée : l'accès
        // d'une autre instance ne doit pas être pris pour celui de l'établissement.
        businessContext.BusinessEntityPosId = _BusinessContextAccessor?.PosId ?? configObject.PosId;
        businessContext.BusinessEntityAltId1 = configObject.BusinessEntities.FirstOrDefault()?.AltId1;
    }

    /// <summary>
    /// Returns the live cache of the current establishment, created empty if needed; changes made
    /// to it are seen by the getters above.
    /// </summary>
    public SystemConfigurationCache GetSystemConfigurationCache()
    {
        return CurrentSystemConfigurationCache;
    }
}
