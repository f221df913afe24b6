using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Brimera.Objects.ApiClient.AppProfiles;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Infrastructure.AppProfiles;

/// <summary>
/// Cache partagé par source, compte, établissement et profil.
/// </summary>
public sealed class AppProfileCache
{
    private readonly IMemoryCache _Cache;
    private readonly object _Lock = new();

    /// <summary>
    /// Initial l'instance.
    /// </summary>
    public AppProfileCache(IMemoryCache cache)
    {
        _Cache = cache;
    }

    /// <summary>
    /// Clé stable : source, compte, établissement, profil et jeton, condensés en SHA-256.
    /// </summary>
    public static string Key(string source, AppProfileTarget target, string? profileId = null,
        string? credential = null)
    {
        // Serializing the parts as a JSON array keeps boundaries apart, so ("ab","c") and
        // ("a","bc") give different keys; hashing keeps the bearer token out of the cache key in
        // clear form.
        string material = JsonSerializer.Serialize(new[] {
            source, target.AccountId, target.EstablishmentId, profileId, credential });
        return "app-profiles:" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(material)));
    }

    /// <summary>
    /// Récupère ou lit une valeur avec libération automatique et unique du cache mémoire.
    /// </summary>
    /// <param name="key">Clé du cache.</param>
    /// <param name="read">Valeur à lire si absente du cache.</param>
    /// <param name="cancellationToken">Jeton d'annulation.</param>
    public async Task<AppProfileResult<T>> GetAsync<T>(string key, Func<CancellationToken, Task<AppProfileResult<T>>> read,
        CancellationToken cancellationToken = default)
    {
        Entry<T> entry;
        // The lock makes creating the per-key entry atomic, so every caller for one key shares a
        // single Entry and semaphore.
        lock (_Lock)
        {
            // The key includes typeof(T), so one string key can hold separate entries for
            // different result types.
            entry = _Cache.GetOrCreate((key, typeof(T)), item =>
            {
                // The sliding hour only drops idle entries; freshness of the result is governed by
                // ExpiresAtUtc below.
                item.SlidingExpiration = TimeSpan.FromHours(1);
                return new Entry<T>();
            }) ?? throw new InvalidOperationException("Le cache des profils n'a pas créé son entrée.");
        }

        // One reader per entry at a time: waiters reuse the value the first reader stored instead
        // of calling the API again.
        await entry.Gate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            if (entry.Result is { } cached && cached.ExpiresAtUtc > DateTimeOffset.UtcNow)
                return cached;

            AppProfileResult<T> result = await read(cancellationToken).ConfigureAwait(false);
            // Une lecture non confirmée ne renouvelle pas une valeur localement valide.
            cancellationToken.ThrowIfCancellationRequested();
            // Unknown results live 15 seconds and confirmed ones 60, counted from CheckedAtUtc;
            // e.g. checked at 12:00:00 and confirmed, the entry expires at 12:01:00. An Unknown
            // keeps the previous LastKnown snapshot, while a confirmed read replaces it.
            return entry.Result = result with
            {
                ExpiresAtUtc = result.CheckedAtUtc.AddSeconds(
                    result.State == AppProfileState.Unknown ? 15 : 60),
                LastKnown = result.State == AppProfileState.Unknown
                    ? entry.Result?.LastKnown
                    : new AppProfileSnapshot<T>(result.Items, result.CheckedAtUtc),
            };
        }
        finally
        {
            // Released in finally so a throwing or cancelled read does not leave later callers
            // blocked on the gate.
            entry.Gate.Release();
        }
    }

    private sealed class Entry<T>
    {
        public SemaphoreSlim Gate { get; } = new(1, 1);
        public AppProfileResult<T>? Result { get; set; }
    }
}
