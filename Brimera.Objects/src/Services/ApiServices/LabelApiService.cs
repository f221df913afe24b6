/*
 * Reads, saves and reinitialises labels, and reads or saves product-to-label assignments, through
 * the injected service. The reads use GET, the writes use POST, and all of them pass "app/json".
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class LabelApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public LabelApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<Label[]>> GetLabelsApiAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<Label[]>("/Label/Labels", "app/json");
    }

    public async Task<ApiResult<Label>> SaveLabelApiAsync(Label label)
    {
        return await _UniversalApiRequestService.ExecutePost<Label>("/Label/Label", label, "app/json");
    }

    public async Task<ApiResult<Label[]>> ReInitLabelsApiAsync()
    {
        // Posts a null body and returns a label array of the same type that GetLabelsApiAsync
        // returns.
        return await _UniversalApiRequestService.ExecutePost<Label[]>("/Label/ReInitLabels", null, "app/json");
    }
    public async Task<ApiResult<ProductLabel[]>> GetProductLabelsApiAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<ProductLabel[]>("/Label/ProductLabels", "app/json");
    }

    public async Task<ApiResult<bool>> SaveProductLabelsApiAsync(ProductLabelAssignment[] assignments)
    {
        // The whole assignment array goes out in one request, and the server answers with a bool
        // rather than with the saved assignments.
        return await _UniversalApiRequestService.ExecutePost<bool>("/Label/SaveProductLabels", assignments, "app/json");
    }
}
