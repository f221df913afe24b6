/*
 * Reaches the cash-book routes of the universal API service: monthly summaries, movement lists,
 * single items, inventory records and settings. Reads go through GET, passing the month as an
 * identifier or the date range and type as a serialised object. Writes post their request objects.
 * Settings are read and saved on the same route, told apart only by the HTTP verb.
 */
using System;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using Brimera.Dtos;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.Objects.Services.ApiServices;

public class CashBookApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public CashBookApiService(IUniversalApiService universalApi)
    {
        _UniversalApiRequestService = universalApi;
    }

    public Task<ApiResult<CashBookMonth>> GetMonthAsync(DateTime month, System.Threading.CancellationToken cancellationToken = default)
    {
        // Formats the month with the invariant culture as the four-digit year followed by the
        // zero-padded month, so month 7 of any year ends in "07". The key does not vary with the
        // thread's culture, and any day or time within one month yields the same key. This is the
        // only call here that accepts a cancellation token.
        return _UniversalApiRequestService.ExecuteGetWithId<CashBookMonth>("/CashBook/Month", month.ToString("yyyyMM", System.Globalization.CultureInfo.InvariantCulture), cancellationToken: cancellationToken);
    }

    public Task<ApiResult<CashBookItem[]>> GetMovementsAsync(DateTime begin, DateTime end, string type)
    {
        return _UniversalApiRequestService.ExecuteGetWithObject<CashBookItem[]>("/CashBook/Movements", new CashBookMovementsPayload
        {
            BeginDate = begin,
            EndDate = end,
            Type = type
        });
    }

    public Task<ApiResult<CashBookItem>> AddItemAsync(CashBookItemRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<CashBookItem>("/CashBook/Item", request);
    }

    public Task<ApiResult<CashBookInventoryResult>> RecordInventoryAsync(CashBookInventoryRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<CashBookInventoryResult>("/CashBook/Inventory", request);
    }

    public Task<ApiResult<CashBookSettings>> GetSettingsAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<CashBookSettings>("/CashBook/Settings");
    }

    public Task<ApiResult<CashBookSettings>> SaveSettingsAsync(CashBookSettings settings)
    {
        return _UniversalApiRequestService.ExecutePost<CashBookSettings>("/CashBook/Settings", settings);
    }
}
