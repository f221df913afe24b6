/*
 * Sends sales location decoration changes through the injected universal API service, all on one
 * path: POST to create, PUT to update and DELETE to remove. Each method returns the service's task
 * without awaiting it. Delete takes the full decoration but sends only its
 * SalesLocationDecorationId as a string.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

/// <summary>
/// Create, update and delete for <see cref="SalesLocationDecoration"/>.
/// </summary>
public class SalesLocationDecorationApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public SalesLocationDecorationApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<SalesLocationDecoration>> CreateSalesLocationDecorationApiAsync(SalesLocationDecoration decoration)
    {
        return _UniversalApiRequestService.ExecutePost<SalesLocationDecoration>(
            "/SalesLocationDecoration/SalesLocationDecoration", decoration, "app/json");
    }

    public Task<ApiResult<SalesLocationDecoration>> UpdateSalesLocationDecorationApiAsync(SalesLocationDecoration decoration)
    {
        return _UniversalApiRequestService.ExecutePut<SalesLocationDecoration>(
            "/SalesLocationDecoration/SalesLocationDecoration", decoration);
    }

    public Task<ApiResult<bool>> DeleteSalesLocationDecorationApiAsync(SalesLocationDecoration decoration)
    {
        // Unlike create and update, delete yields a plain bool result rather than the decoration.
        return _UniversalApiRequestService.ExecuteDelete(
            "/SalesLocationDecoration/SalesLocationDecoration",
            decoration.SalesLocationDecorationId.ToString());
    }
}
