/*
 * Caches connected-services results in an IMemoryCache with one mutable entry per key, and makes
 * concurrent callers for the same key share a single read. GetAsync gets or creates the entry
 * under a lock and waits on the entry's gate. It then returns the stored result while it is
 * unexpired, or else runs the caller's read delegate and stamps its expiry.
 */
using Brimera.Objects.ApiClient.ConnectedServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.ConnectedServices;

public sealed class ConnectedServicesCache(IMemoryCache cache) {
    private readonly IMemoryCache _Cache = cache;
    private readonly object _Lock = new();

    /// <summary>
    /// Hashes a JSON array of the target fields and the credential with SHA-256, so the key holds
    /// 64 hex characters instead of the values; nulls keep their position in the array.
    /// </summary>
    public static string Key(string source, ConnectedServicesTarget target, string? credential = null) =>
        "connected-services:" + source + ":" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new[] { target.EstablishmentId, target.AccessKey, target.CloudUserName, target.CloudPassword, credential }))));
    public async Task<ConnectedServicesResult> GetAsync(string key, Func<CancellationToken, Task<ConnectedServicesResult>> read, CancellationToken cancellationToken) {
        Entry entry;
        // GetOrCreate alone is not atomic, so the lock stops two callers from creating different
        // entries for one key.
        lock (_Lock) {
            var loaded = _Cache.GetOrCreate(key, item => {
                // An entry unused for an hour is evicted, taking its LastKnown snapshot with it.
                item.SlidingExpiration = TimeSpan.FromHours(1);
                return new Entry();
            });
            if (loaded is null)
                throw new InvalidOperationException("Le cache des services connectés n'a pas créé son entrée.");
            entry = loaded;
        }
        await entry.Gate.WaitAsync(cancellationToken);
        try {
            if (entry.Result is { } cached && cached.ExpiresAtUtc > DateTimeOffset.UtcNow) return cached;
            var result = await read(cancellationToken);
            // A read that finishes after cancellation is discarded without being stored.
            cancellationToken.ThrowIfCancellationRequested();
            // Unknown (unavailable) results stay fresh for 15 s, others for 60 s, counted from CheckedAtUtc.
            // For example, checked at 10:00:00 and Unknown means it expires at 10:00:15. An
            // Unknown result keeps the previous snapshot, while any other result becomes the new
            // snapshot.
            result = result with { ExpiresAtUtc = result.CheckedAtUtc.AddSeconds(result.State == ConnectedServicesState.Unknown ? 15 : 60), LastKnown = result.State == ConnectedServicesState.Unknown ? entry.Result?.LastKnown : new ConnectedServicesSnapshot(result.Services, result.CheckedAtUtc) };
            entry.Result = result;
            return result;
        } finally {
            // Released in finally so a throwing read leaves nothing stored and does not block
            // later callers.
            entry.Gate.Release();
        }
    }

    /// <summary>
    /// Accepts only a JSON array of non-blank strings: ["a","b"] gives Confirmed with two services,
    /// while null, ["a",""] or a non-array body throws JsonException.
    /// </summary>
    public static ConnectedServicesResult Parse(string json) {
        if (json is null)
            throw new JsonException("Contenu des services connectés absent.");
        var services = JsonSerializer.Deserialize<string[]>(json);
        if (services is null || services.Any(string.IsNullOrWhiteSpace))
            throw new JsonException("Liste des services connectés absente ou invalide.");
        return ConnectedServicesResult.Confirmed(services);
    }
    private sealed class Entry {
        public ConnectedServicesResult? Result { get; set; }
        public SemaphoreSlim Gate { get; } = new(1,1);
    }
}
