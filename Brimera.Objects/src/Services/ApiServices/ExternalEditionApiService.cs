/*
 * Wraps three POST routes of one external-edition exchange for orders. Each route returns an
 * OrderDocumentResult through the injected universal API service. The class keeps no state between
 * calls, so the order of start, add-line and end requests is left to the caller.
 */
using Brimera.Dtos;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class ExternalEditionApiService
{
    /// <summary>
    /// Injected universal API service; every call in this class goes through it.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;

    public ExternalEditionApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    /// <summary>
    /// The request object is passed on as the body unchanged; nothing is checked here.
    /// </summary>
    public Task<ApiResult<OrderDocumentResult>> StartOrderExternalEditionAsync(OrderExternalEditionStartRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<OrderDocumentResult>("/ExternalEdition/OrderExternalEditionStartRequest",
            request, "app/json");
    }

    public Task<ApiResult<OrderDocumentResult>> AddLineToOrderExternalEditionAsync(OrderExternalEditionAddLineRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<OrderDocumentResult>("/ExternalEdition/OrderExternalEditionAddLineRequest",
            request, "app/json");
    }

    public Task<ApiResult<OrderDocumentResult>> EndOrderExternalEditionAsync(OrderExternalEditionEndRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<OrderDocumentResult>("/ExternalEdition/OrderExternalEditionEndRequest",
            request, "app/json");
    }
}
