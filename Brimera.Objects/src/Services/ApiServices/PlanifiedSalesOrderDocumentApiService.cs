/*
 * Fetches PlanifiedSalesOrderDocumentResult data matching a PlanifiedSalesOrderFilter, sending the
 * filter as a POST body and returning the ApiResult untouched.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class PlanifiedSalesOrderDocumentApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public PlanifiedSalesOrderDocumentApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<PlanifiedSalesOrderDocumentResult>> GetPlanifiedSalesOrderDocumentsAsync(PlanifiedSalesOrderFilter filter)
    {
        // The task is returned without awaiting, so an exception thrown before the task exists
        // reaches the caller at once.
        return _UniversalApiRequestService
            .ExecutePost<PlanifiedSalesOrderDocumentResult>("/PlanifiedSalesOrderDocument/PlanifiedSalesOrderDocuments", filter, "app/json");
    }
}
