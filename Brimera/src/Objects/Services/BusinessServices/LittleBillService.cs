/*
 * Gives business code access to the LittleBill kiosk configuration, customer search, QR
 * identification, store list and loyalty lookups. Each call is forwarded to LittleBillApiService,
 * and its ApiResult is returned unchanged, with no caching or extra checks.
 */
using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.Custom.LittleBill.Dto;
using Brimera.Objects.Custom.LittleBill.Dtos;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class LittleBillService
{
    private readonly LittleBillApiService _ApiService;

    public LittleBillService(LittleBillApiService apiService)
    {
        _ApiService = apiService;
    }

    public async Task<ApiResult<LittleBillKioskConfig>> GetKioskConfigAsync()
    {
        return await _ApiService.GetKioskConfigAsync();
    }

    /// <summary>
    /// Filtering is left entirely to the API service; the request object is passed through as
    /// given.
    /// </summary>
    public async Task<ApiResult<IEnumerable<Custom.LittleBill.Customer>>> SearchCustomers(LittleBillCustomerFilter request)
    {
        return await _ApiService.SearchCustomers(request);
    }

    public async Task<ApiResult<IEnumerable<Custom.LittleBill.Customer>>> SearchCustomerById(string customerId)
    {
        return await _ApiService.SearchCustomerById(customerId);
    }

    /// <summary>
    /// The identify payload goes through as given, and the response comes back inside the ApiResult
    /// without inspection.
    /// </summary>
    public async Task<ApiResult<IdentifyResponse>> IdentifyCustomerFromQr(LittleBillIdentifyPayload request)
    {
        return await _ApiService.IdentifyCustomerFromQr(request);
    }

    public async Task<ApiResult<IEnumerable<Custom.LittleBill.Store>>> GetListStores()
    {
        return await _ApiService.GetListStores();
    }

    public async Task<ApiResult<Custom.LittleBill.Loyalty>> GetCustomerLoyalty(LittleBillGetCustomerLoyaltyPayload request)
    {
        return await _ApiService.GetCustomerLoyalty(request);
    }
}
