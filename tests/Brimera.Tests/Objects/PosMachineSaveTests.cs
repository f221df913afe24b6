/*
 * A real MemoryCache is seeded with a ConfigObject under the cache key for position "P1", which
 * the Outlet supplies. The ConfigDataStore reads the configuration from that cache. The service
 * posts the edited item through the fake Server, which returns its own copy, and the store's list
 * must then hold that copy in place of the edited item. A transfer flag bit must also be set on
 * the static BusinessContext.Current. Nulls are passed for every dependency these save paths are
 * expected not to touch.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Brimera.Tests.Objects;

/// <summary>Saving a machine or a sales-location item through the business service replaces it in the cached configuration.</summary>
public class PosMachineSaveTests
{
    /// <summary>Answers every post with the server's copy of the saved object.</summary>
    private sealed class Server(object saved) : IUniversalApiService
    {
        /// <summary>
        /// Records the last route posted so a test can check where the save went.
        /// </summary>
        public string? PostedRoute { get; private set; }
        public DateTime ServerDateTimeNow => DateTime.Now;
        public Task<ApiResult<T>> ExecutePost<T>(string route, object obj, string contentType = "app/json", string responseContentType = "", string payloadContentType = "", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default)
        {
            PostedRoute = route;
            // Every post succeeds with the saved object cast to T; a call expecting another type
            // gets an InvalidCastException.
            return Task.FromResult(ApiResult<T>.Success((T)(object)saved));
        }
        /// <summary>
        /// The remaining verbs throw, so a save path that used them would fail the test.
        /// </summary>
        public Task<ApiResult<T>> ExecutePut<T>(string route, object obj, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGetWithObject<T>(string route, object obj, string responseContentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGet<T>(string route, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecuteGetWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<T>> ExecutePostWithId<T>(string route, string id, string contentType = "app/json", EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
        public Task<ApiResult<bool>> ExecuteDelete(string route, string id, EHttpClientConfiguration c = EHttpClientConfiguration.Medium) => throw new NotSupportedException();
        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration c = EHttpClientConfiguration.Medium, CancellationToken t = default) => throw new NotSupportedException();
    }

    /// <summary>
    /// Fixes the position id at "P1" to match the seeded cache key; assertions read the static
    /// BusinessContext.Current, not this Context.
    /// </summary>
    private sealed class Outlet : IBusinessContextAccessor
    {
        public string PosId => "P1";
        public BusinessContext Context { get; } = new BusinessContext();
    }

    [Fact]
    public async Task SaveReplacesTheCachedMachineAndMarksDevicesChanged()
    {
        var kept = new PosMachine { PosMachineId = Guid.NewGuid(), Name = "CAISSE 1" };
        var edited = new PosMachine { PosMachineId = Guid.NewGuid(), Name = "CAISSE 2" };
        // Same id as edited but a new name and a new instance, so the list must end up holding the
        // server's copy, found by id.
        var saved = new PosMachine { PosMachineId = edited.PosMachineId, Name = "CAISSE 2 BIS" };
        var cache = new MemoryCache(new MemoryCacheOptions());
        // The store finds its configuration under this key in the shared cache.
        cache.Set(ConfigDataStoreCacheKeys.ConfigObject("P1"), new ConfigObject { PosMachines = [kept, edited] });
        var store = new ConfigDataStore(null, null, cache, NullLogger<ConfigDataStore>.Instance, new Outlet());
        var server = new Server(saved);
        // The service shares the store and the cache, so the replacement is visible through
        // store.GetConfigObject.
        var service = new PosMachineService(null, store, cache, new PosMachineApiService(server), NullLogger<PosMachineService>.Instance, null, null);

        var result = await service.SavePosMachineApiAsync(edited);

        Assert.True(result.IsSuccess);
        Assert.Equal("/PosMachine/PosMachine", server.PostedRoute);
        // kept stays first, and saved takes edited's place in the same position.
        Assert.Equal([kept, saved], store.GetConfigObject().PosMachines);
        // Only the Devices bit is tested, so other bits in the value do not matter.
        Assert.NotEqual(0, BusinessContext.Current.TransferConfigDataFlagValue & (int)ETransferConfigDataFlag.Devices);
    }

    [Fact]
    public async Task SaveSalesLocationItemMarksSalesLocationsChanged()
    {
        var edited = new SalesLocationItem { SalesLocationItemId = Guid.NewGuid(), Name = "T1" };
        var saved = new SalesLocationItem { SalesLocationItemId = edited.SalesLocationItemId, Name = "T1 BIS" };
        var cache = new MemoryCache(new MemoryCacheOptions());
        // The cached configuration holds only the edited item.
        cache.Set(ConfigDataStoreCacheKeys.ConfigObject("P1"), new ConfigObject { SalesLocationItems = [edited] });
        var store = new ConfigDataStore(null, null, cache, NullLogger<ConfigDataStore>.Instance, new Outlet());
        var service = new SalesLocationItemService(store, new SalesLocationItemApiService(new Server(saved)), cache);

        var result = await service.SaveSalesLocationItemApiAsync(edited);

        Assert.True(result.IsSuccess);
        // The single item is replaced by the server's copy.
        Assert.Equal([saved], store.GetConfigObject().SalesLocationItems);
        Assert.NotEqual(0, BusinessContext.Current.TransferConfigDataFlagValue & (int)ETransferConfigDataFlag.SalesLocations);
    }
}
