/*
 * Reads or rebuilds a HealthReport from the server through two POST calls that send a null body.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class HealthApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public HealthApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<HealthReport>> GetReportAsync()
    {
        return await _UniversalApiRequestService.ExecutePost<HealthReport>("/Health/GetReport", null, "app/json");
    }

    public async Task<ApiResult<HealthReport>> RebuildReportAsync()
    {
        // Returns the same result type as GetReportAsync, so callers can handle either response
        // the same way.
        return await _UniversalApiRequestService.ExecutePost<HealthReport>("/Health/RebuildReport", null, "app/json");
    }
}
