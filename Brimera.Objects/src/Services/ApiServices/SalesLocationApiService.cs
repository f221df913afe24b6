/*
 * Reads, creates, updates and deletes sales locations on one /SalesLocation/SalesLocation path,
 * switching the HTTP method per operation through the injected universal API service. Get and
 * delete take a whole SalesLocation but use only its SalesLocationId, sent as a string.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class SalesLocationApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public SalesLocationApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public async Task<ApiResult<SalesLocation>> GetSalesLocationApiAsync(SalesLocation salesLocation)
    {
        return await _UniversalApiRequestService.ExecuteGetWithId<SalesLocation>("/SalesLocation/SalesLocation", salesLocation.SalesLocationId.ToString(), "app/json", EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<SalesLocation>> UpdateSalesLocationApiAsync(SalesLocation salesLocation)
    {
        // Update goes by PUT with no content-type argument, while the save below posts the same
        // object by POST with one.
        return _UniversalApiRequestService.ExecutePut<SalesLocation>("/SalesLocation/SalesLocation", salesLocation);
    }

    public async Task<ApiResult<SalesLocation>> SaveSalesLocationApiAsync(SalesLocation salesLocation)
    {
        return await _UniversalApiRequestService.ExecutePost<SalesLocation>("/SalesLocation/SalesLocation", salesLocation, "app/json");

    }

    public async Task<ApiResult<bool>> DeleteSalesLocationApiAsync(SalesLocation salesLocation)

    {
        return await _UniversalApiRequestService.ExecuteDelete("/SalesLocation/SalesLocation", salesLocation.SalesLocationId.ToString());
    }

}
