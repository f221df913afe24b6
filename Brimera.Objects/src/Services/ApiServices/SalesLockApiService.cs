/*
 * Reads the sales lock state with a parameterless GET through the injected universal API service,
 * using the Medium client configuration and returning the task without awaiting it.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class SalesLockApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public SalesLockApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    /// <summary>
    /// Gets the server's sales lock state.
    /// </summary>
    public Task<ApiResult<SalesLockState>> GetStateAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<SalesLockState>(
            "/SalesLock/State", "app/json", EHttpClientConfiguration.Medium);
    }
}
