using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.Caching;

/// <summary>
/// Implémentation du service de cache en mémoire.
/// </summary>
public class MemoryCacheService : ICacheService
{
    private readonly IMemoryCache _Cache;
    private readonly ILogger<MemoryCacheService> _Logger;
    private readonly IBusinessContextAccessor? _BusinessContextAccessor;

    /// <summary>
    /// Initialise une nouvelle instance du <see cref="MemoryCacheService"/>.
    /// </summary>
    public MemoryCacheService(
        IMemoryCache cache,
        ILogger<MemoryCacheService> logger,
        IBusinessContextAccessor? businessContextAccessor = null)
    {
        _Cache = cache ?? throw new ArgumentNullException(nameof(cache));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _BusinessContextAccessor = businessContextAccessor;
    }

    #region ICacheService Implementation

    /// <summary>
    /// Récupère une valeur du cache.
    /// </summary>
    public T? Get<T>(string key)
    {
        // Every key is passed through TenantCacheKey before use, so callers pass bare keys and
        // each tenant gets its own slot; a raw key here would let tenants read each other's
        // values.
        key = TenantCacheKey.ForCurrent(key, _BusinessContextAccessor);
        // TryGetValue with a type argument returns false when the stored value is not a T, so a
        // type mismatch is reported as a miss rather than thrown.
        if (_Cache.TryGetValue(key, out T? value))
        {
            _Logger.LogDebug("Cache HIT pour la clé '{Key}'", key);
            return value;
        }

        _Logger.LogDebug("Cache MISS pour la clé '{Key}'", key);
        return default;
    }

    /// <summary>
    /// Récupère une valeur du cache de manière asynchrone.
    /// </summary>
    public Task<T?> GetAsync<T>(string key)
    {
        return Task.FromResult(Get<T>(key));
    }

    /// <summary>
    /// Ajoute ou met à jour une valeur dans le cache.
    /// </summary>
    public void Set<T>(string key, T value, TimeSpan? expiration = null)
    {
        // Rewritten with the same tenant prefix as Get, so a value stored here is found by Get
        // with the same bare key.
        key = TenantCacheKey.ForCurrent(key, _BusinessContextAccessor);
        // A null expiration falls back to the ten-minute default; the expiry is absolute, so reads
        // never extend it.
        var options = new MemoryCacheEntryOptions
        {
            AbsoluteExpirationRelativeToNow = expiration ?? S_DefaultExpiration
        };

        _Cache.Set(key, value, options);
        _Logger.LogDebug("Mise en cache de '{Key}' pour {Expiration}", key, expiration ?? S_DefaultExpiration);
    }

    /// <summary>
    /// Ajoute ou met à jour une valeur dans le cache de manière asynchrone.
    /// </summary>
    public Task SetAsync<T>(string key, T value, TimeSpan? expiration = null)
    {
        Set(key, value, expiration);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Récupère une valeur du cache ou l'ajoute si elle n'existe pas.
    /// </summary>
    public T GetOrCreate<T>(string key, Func<T> factory, TimeSpan? expiration = null)
    {
        // The tenant key is kept apart from the bare key because Set below applies the prefix
        // itself; passing effectiveKey to Set would prefix it twice.
        var effectiveKey = TenantCacheKey.ForCurrent(key, _BusinessContextAccessor);
        if (_Cache.TryGetValue(effectiveKey, out T? cached))
        {
            _Logger.LogDebug("Cache HIT pour '{Key}'", key);
            return cached!;
        }

        _Logger.LogDebug("Cache MISS pour '{Key}', création de la valeur", key);
        // Check and create are not locked, so concurrent misses on one key may each run the
        // factory, and the last Set wins.
        var value = factory();
        Set(key, value, expiration);
        return value;
    }

    /// <summary>
    /// Récupère une valeur du cache ou l'ajoute si elle n'existe pas de manière asynchrone.
    /// </summary>
    public async Task<T> GetOrCreateAsync<T>(string key, Func<Task<T>> factory, TimeSpan? expiration = null)
    {
        var effectiveKey = TenantCacheKey.ForCurrent(key, _BusinessContextAccessor);
        if (_Cache.TryGetValue(effectiveKey, out T? cached))
        {
            _Logger.LogDebug("Cache HIT pour '{Key}'", key);
            return cached!;
        }

        _Logger.LogDebug("Cache MISS pour '{Key}', création asynchrone de la valeur", key);
        // As in GetOrCreate, concurrent misses can await the factory several times; nothing here
        // deduplicates them.
        var value = await factory();
        Set(key, value, expiration);
        return value;
    }

    /// <summary>
    /// Supprime une valeur du cache.
    /// </summary>
    public void Remove(string key)
    {
        key = TenantCacheKey.ForCurrent(key, _BusinessContextAccessor);
        _Cache.Remove(key);
        _Logger.LogDebug("Suppression de la clé '{Key}' du cache", key);
    }

    /// <summary>
    /// Supprime toutes les valeurs du cache.
    /// </summary>
    public void Clear()
    {
        // Note: MemoryCache ne supporte pas nativement le clear de tout le cache
        // On pourrait tracker les clés ajoutées, mais ça ajoute de la complexité
        // Pour l'instant, cette méthode est un no-op
        _Logger.LogWarning("Clear() appelé sur MemoryCache - consider disposing and recreating");
    }

    #endregion

    #region Constants

    /// <summary>
    /// Applied whenever Set receives no expiration, including through GetOrCreate and SetAsync.
    /// </summary>
    private static readonly TimeSpan S_DefaultExpiration = TimeSpan.FromMinutes(10);

    #endregion
}
