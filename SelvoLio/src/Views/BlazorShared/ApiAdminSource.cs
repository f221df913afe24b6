/*
 * Provides the shared plumbing for the admin data sources. MesureAsync times each API call, and
 * CachedAsync builds a per-point-of-sale cache key and calls the API only on a miss. On failure,
 * CachedAsync records the error in LastError and returns the fallback. Successful results are
 * projected and stored for ReferentialLifetime unless a lifetime is given. Invalidate removes
 * entries by the same label, so the next read calls the API again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// Base des sources de données de l'administration Blazor : appels API chronométrés
/// et mise en cache par point de vente.
/// </summary>
public abstract class ApiAdminSource
{
    protected static readonly TimeSpan ReferentialLifetime = TimeSpan.FromMinutes(5);

    private readonly List<string> _Timings = new List<string>();

    protected ApiAdminSource(ICacheService cacheService)
    {
        Cache = cacheService;
    }

    protected ICacheService Cache { get; }

    public string LastError { get; protected set; }

    /// <summary>
    /// Returns null rather than an empty string when nothing has been timed, so an override that
    /// combines several sources can filter it out.
    /// </summary>
    public virtual string Timings => _Timings.Count != 0 ? string.Join(" · ", _Timings) : null;

    protected static string Key(string name)
    {
        string posId = BusinessContext.Current.WebApiPosId;
        // Without a point-of-sale id the key uses "local"; for example, id "12" and name
        // "config-prix" give "blazor_admin:12:config-prix".
        return "blazor_admin:" + (string.IsNullOrEmpty(posId) ? "local" : posId) + ":" + name;
    }

    protected async Task<T> MesureAsync<T>(string libelle, Func<Task<T>> appel)
    {
        var chrono = Stopwatch.StartNew();
        T result = await appel();
        // The timing is added only after the call completes; if the call throws, nothing is
        // recorded and the exception propagates.
        _Timings.Add($"{libelle} {chrono.ElapsedMilliseconds} ms");
        return result;
    }

    protected Task<T> CachedAsync<T>(string libelle, Func<Task<ApiResult<T>>> appel, T fallback, TimeSpan? lifetime = null)
        => CachedAsync<T, T>(libelle, appel, data => data, fallback, lifetime);

    protected async Task<TValue> CachedAsync<TData, TValue>(string libelle, Func<Task<ApiResult<TData>>> appel,
        Func<TData, TValue> projection, TValue fallback, TimeSpan? lifetime = null)
    {
        string key = Key(libelle);
        TValue cached = Cache.Get<TValue>(key);
        if (cached != null) return cached;

        ApiResult<TData> result = await MesureAsync(libelle, appel);
        // Failed or empty responses are not cached, so the next read calls the API again.
        if (!result.IsSuccess || result.Data == null)
        {
            LastError = libelle + " : " + (result.ErrorMessage ?? "réponse vide");
            return fallback;
        }
        TValue value = projection(result.Data);
        Cache.Set<TValue>(key, value, lifetime ?? ReferentialLifetime);
        return value;
    }

    protected void Invalidate(params string[] libelles)
    {
        // Keys are rebuilt with Key, so only the current point of sale's entries for these labels
        // are removed.
        foreach (string libelle in libelles)
            Cache.Remove(Key(libelle));
    }
}
