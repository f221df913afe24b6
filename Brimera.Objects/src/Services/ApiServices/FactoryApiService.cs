/*
 * Asks the server for one day's factory data, sending only the calendar date.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class FactoryApiService
{
    IUniversalApiService _UniversalApiRequestService;
    public FactoryApiService(IUniversalApiService universalApi)
    {
        _UniversalApiRequestService = universalApi;
    }


    public Task<ApiResult<FactoryDayResult>> GetDayAsync(DateTime date, CancellationToken cancellationToken = default)
    {
        // date.Date drops the time of day, so 17:45 is sent as midnight of that day; the empty
        // strings fill positional arguments up to the Long configuration and the token.
        return _UniversalApiRequestService.ExecutePost<FactoryDayResult>("/MilaNor/Day",
            new FactoryDayRequest
            {
                Date = date.Date
            },
        "app/json", "", "", EHttpClientConfiguration.Long, cancellationToken);
    }
}
