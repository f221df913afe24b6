/*
 * Reads gift card sales-order details and gift card products, and posts a gift card transaction
 * for a sales order. Each goes through the injected service as a POST with "app/json". The two
 * reads also send their filter as a POST body rather than using a GET call.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class GiftCardApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public GiftCardApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    /// <summary>
    /// This method awaits the call, while the other two return the task directly; in the awaited
    /// form an exception raised synchronously by ExecutePost ends up in the returned task instead
    /// of being thrown at the call site.
    /// </summary>
    public async Task<ApiResult<GiftCardSalesOrderDetail[]>> GetGiftCardSalesOrderDetails(GiftCardSalesOrderDetailFilter request)
    {
        return await _UniversalApiRequestService.ExecutePost<GiftCardSalesOrderDetail[]>("/GiftCard/GiftCardSalesOrderDetail",
                                                                                           request,
                                                                                           "app/json");
    }

    public Task<ApiResult<GiftCardProduct[]>> GetGiftCardProducts(GiftCardProductFilter filter)
    {
        return _UniversalApiRequestService.ExecutePost<GiftCardProduct[]>("/GiftCard/GiftCardProduct",
                                                                          filter,
                                                                          "app/json");
    }

    public Task<ApiResult<SalesOrderGiftCardResult>> NewSalesOrderGiftCardTransaction(SalesOrderGiftCardTransaction transaction)
    {
        return _UniversalApiRequestService.ExecutePost<SalesOrderGiftCardResult>("/GiftCard/GiftCardTransaction",
                                                                                 transaction,
                                                                                 "app/json");
    }
}
