/*
 * Reads one page of log events that match the given filters, using a single POST.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class LogApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public LogApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<LogResult>> GetLogEventsAsync(int pageSize, int skipRows, LogFilters filters)
    {
        // pageSize, skipRows and filters are copied unchanged into the request; no range check is
        // made, so zero or negative values reach the server as given.
        GetLogEventsRequest getLogEvent = new GetLogEventsRequest { PageSize = pageSize, SkipRows = skipRows, Filters = filters };
        return await _UniversalApiRequestService.ExecutePost<LogResult>("/Log/GetLogEvents", getLogEvent, "app/json");
    }
}
