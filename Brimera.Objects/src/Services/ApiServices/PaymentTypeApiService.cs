/*
 * Updates a payment type and reads or saves the selected payment type ids through the injected
 * service; the writes use PUT.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class PaymentTypeApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public PaymentTypeApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public Task<ApiResult<PaymentType>> UpdatePaymentTypeApiAsync(PaymentType paymentType)
    {
        // No content-type string is passed here, unlike the GET call below.
        return _UniversalApiRequestService.ExecutePut<PaymentType>("/PaymentType/PaymentType", paymentType);
    }

    public Task<ApiResult<List<Guid>>> GetPaymentTypeSelectionApiAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<List<Guid>>("/PaymentType/Selection", "app/json");
    }

    public Task<ApiResult<List<Guid>>> SavePaymentTypeSelectionApiAsync(IEnumerable<Guid> paymentTypeIds)
    {
        // ToList enumerates paymentTypeIds once, here and before the call; a null sequence throws
        // ArgumentNullException, and an empty one sends an empty list.
        return _UniversalApiRequestService.ExecutePut<List<Guid>>("/PaymentType/Selection", new PaymentTypeSelectionRequest
        {
            PaymentTypeIds = paymentTypeIds.ToList()
        });
    }
}
