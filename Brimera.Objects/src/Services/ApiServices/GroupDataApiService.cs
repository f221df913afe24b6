/*
 * Fetches group data matching a GroupDataFilter with a single POST to "/GroupData/GetGroupData"
 * through the injected service, and returns the ApiResult untouched.
 */
using Brimera.Dtos;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class GroupDataApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public GroupDataApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<GroupDataResult>> GetGroupDataAsync(GroupDataFilter filter)
    {
        return await _UniversalApiRequestService.ExecutePost<GroupDataResult>("/GroupData/GetGroupData", filter, "app/json");
    }
}
