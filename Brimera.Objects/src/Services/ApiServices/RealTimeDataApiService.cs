/*
 * Fetches the current RealTimeData with a parameterless GET through the injected universal API
 * service, using the Medium client configuration and returning the task without awaiting it.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class RealTimeDataApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public RealTimeDataApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<RealTimeData>> GetRealTimeDataAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<RealTimeData>(
            "/RealTimeData/RealTimeData",
            "app/json",
            EHttpClientConfiguration.Medium);
    }
}
