/*
 * A client for sales location items and their saved layout plans that forwards each call to the
 * injected universal API service. Item CRUD shares one path: GET by id, POST for both save and
 * create, PUT for update and DELETE by id. Bulk moves, duplication, and plan slot save and restore
 * wrap their arguments in small request objects and post them to their own endpoints. The plan
 * read, save and restore all return the same SalesLocationPlanSaves type.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class SalesLocationItemApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public SalesLocationItemApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public async Task<ApiResult<SalesLocationItem>> GetSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
    {
        // Only SalesLocationItemId is read from the argument, sent as a string with the Medium
        // client configuration.
        return await _UniversalApiRequestService.ExecuteGetWithId<SalesLocationItem>("/SalesLocationItem/SalesLocationItem", salesLocationItem.SalesLocationItemId.ToString(), "app/json", EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<SalesLocationItem[]>> GetSalesLocationItemsApiAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<SalesLocationItem[]>("/SalesLocationItem/SalesLocationItems", "app/json", EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<SalesLocationItem>> SaveSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
    {
        // Save and CreateSalesLocationItemApiAsync below send the same POST to the same path. Save
        // awaits the call, while create returns the task directly.
        return await _UniversalApiRequestService.ExecutePost<SalesLocationItem>("/SalesLocationItem/SalesLocationItem", salesLocationItem, "app/json");
    }

    public Task<ApiResult<SalesLocationItem>> UpdateSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
    {
        return _UniversalApiRequestService.ExecutePut<SalesLocationItem>("/SalesLocationItem/SalesLocationItem", salesLocationItem);
    }

    public Task<ApiResult<SalesLocationItem>> CreateSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
    {
        return _UniversalApiRequestService.ExecutePost<SalesLocationItem>("/SalesLocationItem/SalesLocationItem", salesLocationItem, "app/json");
    }

    /// <summary>
    /// Asks the server to create <paramref name="copyId"/> as a copy of the item
    /// <paramref name="sourceId"/>.
    /// </summary>
    public Task<ApiResult<SalesLocationItem>> DuplicateSalesLocationItemApiAsync(System.Guid copyId, System.Guid sourceId)
    {
        // Both Guids come from the caller, so the copy's id is fixed before the request is sent
        // rather than assigned in the reply.
        return _UniversalApiRequestService.ExecutePost<SalesLocationItem>(
            "/SalesLocationItem/Duplicate",
            new SalesLocationItemDuplicateRequest
            {
                SalesLocationItemId = copyId,
                SourceSalesLocationItemId = sourceId
            },
            "app/json");
    }

    /// <summary>
    /// Sends the new placements of several items in one call and returns the updated items.
    /// </summary>
    public Task<ApiResult<SalesLocationItem[]>> MoveSalesLocationItemsApiAsync(IEnumerable<SalesLocationItemPlacement> placements)
    {
        // ToList enumerates placements once, here, so a lazy sequence is materialised at call
        // time. A null sequence makes ToList throw ArgumentNullException before any request is
        // sent.
        return _UniversalApiRequestService.ExecutePost<SalesLocationItem[]>(
            "/SalesLocationItem/Move",
            new SalesLocationItemMoveRequest { Items = placements.ToList() },
            "app/json");
    }

    /// <summary>
    /// Gets the saved plan slots in one call.
    /// </summary>
    public Task<ApiResult<SalesLocationPlanSaves>> GetSalesLocationPlanSavesApiAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<SalesLocationPlanSaves>(
            "/SalesLocationItem/PlanSaves", "app/json", EHttpClientConfiguration.Medium);
    }

    /// <summary>Saves the current layout into the chosen slot.</summary>
    public Task<ApiResult<SalesLocationPlanSaves>> SaveSalesLocationPlanApiAsync(int slot)
    {
        // The slot number is sent as it is, with no range check in this method.
        return _UniversalApiRequestService.ExecutePost<SalesLocationPlanSaves>(
            "/SalesLocationItem/SavePlan",
            new SalesLocationPlanSlotRequest { Slot = slot },
            "app/json");
    }

    /// <summary>Restores the layout from the chosen slot.</summary>
    public Task<ApiResult<SalesLocationPlanSaves>> RestoreSalesLocationPlanApiAsync(int slot)
    {
        // Restore posts the same slot request shape as save, only to a different endpoint.
        return _UniversalApiRequestService.ExecutePost<SalesLocationPlanSaves>(
            "/SalesLocationItem/RestorePlan",
            new SalesLocationPlanSlotRequest { Slot = slot },
            "app/json");
    }

    public async Task<ApiResult<bool>> DeleteSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
    {
        // Only SalesLocationItemId is used from the argument, and the result is a bool.
        return await _UniversalApiRequestService.ExecuteDelete("/SalesLocationItem/SalesLocationItem", salesLocationItem.SalesLocationItemId.ToString());
    }
}
