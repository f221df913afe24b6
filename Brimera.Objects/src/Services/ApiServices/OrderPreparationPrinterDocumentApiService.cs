/*
 * Gets pending order-preparation printer documents that match a filter.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class OrderPreparationPrinterDocumentApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public OrderPreparationPrinterDocumentApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<OrderPreparationPrinterDocumentResult>> GetPendingDocumentsAsync(OrderPreparationPrinterDocumentFilter filter)
    {
        // Unlike most services here, this one uses ExecuteGetWithObject, so the filter object
        // travels with a GET call rather than as a POST body.
        return _UniversalApiRequestService
            .ExecuteGetWithObject<OrderPreparationPrinterDocumentResult>("/OrderPreparationPrinterDocument/OrderPreparationPrinterDocuments", filter, "app/json");
    }
}
