/*
 * Passes gift card queries and sales order gift card transactions straight to GiftCardApiService
 * and returns its ApiResult unchanged. The constructor also receives a ConfigDataStore and an
 * IMemoryCache through dependency injection and keeps them in fields.
 */
using System;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
namespace Brimera.Objects.Services.BusinessServices;

public class GiftCardService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;
    private readonly GiftCardApiService _ApiService;

    public GiftCardService(ConfigDataStore configDataStore, GiftCardApiService apiService, IMemoryCache memoryCache)
    {
        this._ConfigDataStore = configDataStore;
        this._ApiService = apiService;
        _MemoryCache = memoryCache;
    }

    public async Task<ApiResult<GiftCardSalesOrderDetail[]>> GetGiftCardSalesOrderDetails(GiftCardSalesOrderDetailFilter giftCardSalesOrderDetailFilter)
    {
        return await _ApiService.GetGiftCardSalesOrderDetails(giftCardSalesOrderDetailFilter);
    }

    public Task<ApiResult<GiftCardProduct[]>> GetGiftCardProducts(GiftCardProductFilter filter)
    {
        return _ApiService.GetGiftCardProducts(filter);
    }

    /// <summary>
    /// Returns the API task directly, so the transaction outcome reaches the caller only through
    /// that task's ApiResult or exception.
    /// </summary>
    public Task<ApiResult<SalesOrderGiftCardResult>> NewSalesOrderGiftCardTransaction(SalesOrderGiftCardTransaction transaction)
    {
        return _ApiService.NewSalesOrderGiftCardTransaction(transaction);
    }
}
