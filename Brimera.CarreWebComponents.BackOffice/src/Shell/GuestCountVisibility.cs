namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.Objects.Services.ApiServices;

/// <summary>
/// Guest count on the BackOffice sales-type selector: the `SalesTypeOptions` switch. Per pos in
/// multi-pos mode — the target store's own settings, one cached read each; a failed read is assumed visible.
/// </summary>
public sealed class GuestCountVisibility
{
    readonly IServiceProvider _Services;

    public GuestCountVisibility(IServiceProvider services) => _Services = services;

    /// <summary>Cached truth for <paramref name="store"/> (the current one when omitted), without triggering a read — so layout stays sync.</summary>
    public bool? Known(UserStore? store = null) => _Known.TryGetValue(KeyOf(store), out var visible) ? visible : null;

    /// <summary>Server push: the fresh truth is already at hand — skip the read and re-render with it.</summary>
    public void Set(bool visible) => _Known[KeyOf(null)] = visible;

    /// <summary>The sales-type page's own entry point: the read decides, the cache remembers.</summary>
    public async Task<bool> IsVisibleAsync(UserStore? store = null, CancellationToken cancellationToken = default)
    {
        var key = KeyOf(store);
        // A cached answer is never refreshed by a read; it changes only through Set or a later
        // uncached read.
        if (_Known.TryGetValue(key, out var cached)) return cached;
        var visible = await ReadAsync(store, cancellationToken);
        if (visible.HasValue) _Known[key] = visible.Value;
        // A failed read is not cached, so the next call retries, and the caller meanwhile sees
        // "visible".
        return visible ?? true;
    }

    /// Per pos — the ambient pos when <paramref name="store"/> is omitted.
    readonly ConcurrentDictionary<string, bool> _Known = new();
    /// <summary>
    /// With no store and no current store, every call shares the empty-string key, so those
    /// verdicts are cached together.
    /// </summary>
    string KeyOf(UserStore? store) => store?.PosId ?? (_Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores)?.Current?.PosId ?? string.Empty;

    /// True/false = the pos answered; null = the read failed, so the caller keeps its last known truth.
    async Task<bool?> ReadAsync(UserStore? store, CancellationToken cancellationToken)
    {
        // For an explicit store, a one-off read-only client targets that store's own settings
        // rather than the ambient one.
        var configurations = store == null
            ? _Services.GetService(typeof(SystemConfigurationStateApiService)) as SystemConfigurationStateApiService
            : (_Services.GetService(typeof(IBackOfficeStoreApi)) is IBackOfficeStoreApi stores
                ? new SystemConfigurationStateApiService(new Reports.ReadOnlyUniversalApi(stores.ForStore(store))) : null);
        // With no service registered, the result is "unknown", which IsVisibleAsync shows as
        // visible.
        if (configurations == null) return null;
        try
        {
            var reply = await configurations.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.SalesTypeOptions.Code);
            return reply is not null && reply.IsSuccess && reply.Data is { } state ? new SalesTypeOptionsConfigurationStateManager(state).SalesTypeOptions.IsGuestCountVisible : null;
        }
        catch (Exception) when (!cancellationToken.IsCancellationRequested) { return null; }
    }
}
