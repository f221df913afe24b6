/*
 * Reads and saves roles through the injected universal API service. It fetches one role by id or
 * all roles as a list, and saves by posting the whole role.
 */
using Brimera.TechnicalServices;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class RoleApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public RoleApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<Role>> GetRoleApiAsync(Role role)
    {
        // Only RoleId is taken from the argument, and it is passed directly with no ToString call,
        // unlike the Guid-keyed services.
        return await _UniversalApiRequestService.ExecuteGetWithId<Role>("/Role/Role", role.RoleId, "app/json", EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<Role>> SaveRoleApiAsync(Role role)
    {
        return await _UniversalApiRequestService.ExecutePost<Role>("/Role/Role", role, "app/json");
    }

    public async Task<ApiResult<List<Role>>> GetAllRolesAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<List<Role>>("/Role/Roles", "app/json", EHttpClientConfiguration.Medium);
    }
}
