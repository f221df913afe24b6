/*
 * Keeps the sales locations in the shared ConfigDataStore config object in step with a remote API.
 * Each async method calls SalesLocationApiService first and writes to the config object's
 * SalesLocations list only when that call succeeds; the ApiResult is returned either way.
 */
using System.Collections.Concurrent;
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices;

public class SalesLocationService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly SalesLocationApiService _ApiService;
    private readonly IMemoryCache _MemoryCache;

    public SalesLocationService(ConfigDataStore configDataStore, SalesLocationApiService apiService, IMemoryCache memoryCache)
    {
        _ConfigDataStore = configDataStore;
        _ApiService = apiService;
        _MemoryCache = memoryCache;
    }

    public List<SalesLocation> GetSalesLocations()
    {
        // Skips entries with an empty Guid; ToList returns a new list, so adding to or removing
        // from it leaves the stored list alone.
        return _ConfigDataStore.GetConfigObject().SalesLocations.Where(it => it.SalesLocationId != Guid.Empty).ToList();
    }

    public async Task<ApiResult<SalesLocation>> CancelChangesSalesLocationApiAsync(SalesLocation salesLocation)
    {
        ApiResult<SalesLocation> apiResult = await _ApiService.GetSalesLocationApiAsync(salesLocation);
        // On success with data, the server copy replaces the local entry, dropping unsaved edits;
        // on failure nothing changes.
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            configObject.SalesLocations = ListHelper.AddOrReplace(configObject.SalesLocations, salesLocation, apiResult.Data!);
        }

        return apiResult;
    }

    public async Task<ApiResult<SalesLocation>> SaveSalesLocationApiAsync(SalesLocation salesLocation)
    {
        ApiResult<SalesLocation> apiResult = await _ApiService.SaveSalesLocationApiAsync(salesLocation);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            configObject.SalesLocations = ListHelper.AddOrReplace(configObject.SalesLocations, salesLocation, apiResult.Data!);

            // Only saving flags SalesLocations as changed; cancel and delete do not call
            // SetChanges.
            Helper.SetChanges(ETransferConfigDataFlag.SalesLocations);
        }

        return apiResult;
    }

    public async Task<ApiResult<bool>> DeleteSalesLocationApiAsync(SalesLocation salesLocation)
    {
        ApiResult<bool> apiResult = await _ApiService.DeleteSalesLocationApiAsync(salesLocation);
        if (apiResult.IsSuccess)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            // Success alone is enough here, and null goes where save passes the API's copy.
            configObject.SalesLocations = ListHelper.AddOrReplace(configObject.SalesLocations, salesLocation, null!);
        }

        return apiResult;
    }
}
