/*
 * Reaches the LittleBill routes on the server: kiosk configuration, customer search, QR-based
 * identification, the store list and customer loyalty. Reads that take no input use GET. Calls
 * that carry a payload use POST with "app/json".
 */
using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.Custom.LittleBill.Dto;
using Brimera.Objects.Custom.LittleBill.Dtos;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class LittleBillApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public LittleBillApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<LittleBillKioskConfig>> GetKioskConfigAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<LittleBillKioskConfig>("/LittleBill/LittleBillKioskConfig", "app/json");
    }

    /// <summary>
    /// Results come back as an IEnumerable of the LittleBill Customer type, which is written with
    /// its namespace path in the signature.
    /// </summary>
    public async Task<ApiResult<IEnumerable<Custom.LittleBill.Customer>>> SearchCustomers(LittleBillCustomerFilter request)
    {
        return await _UniversalApiRequestService.ExecutePost<IEnumerable<Custom.LittleBill.Customer>>("/LittleBill/SearchCustomers", request, "app/json");
    }

    /// <remarks>
    /// un peux plus simple pour usage interne...
    /// </remarks>
    public async Task<ApiResult<IEnumerable<Custom.LittleBill.Customer>>> SearchCustomerById(string customerId)
    {
        // Builds a filter with only Id set and goes through SearchCustomers, so it shares that
        // route and result type; customerId is not checked here, so a null or empty value is sent
        // as is.
        return await SearchCustomers(new LittleBillCustomerFilter { Id = customerId });
    }

    public async Task<ApiResult<IdentifyResponse>> IdentifyCustomerFromQr(LittleBillIdentifyPayload request)
    {
        return await _UniversalApiRequestService.ExecutePost<IdentifyResponse>("/LittleBill/IdentifyCustomerFromQr", request, "app/json");
    }

    /// <summary>
    /// Stores are read with a plain GET that takes no filter.
    /// </summary>
    public async Task<ApiResult<IEnumerable<Store>>> GetListStores()
    {
        return await _UniversalApiRequestService.ExecuteGet<IEnumerable<Store>>("/LittleBill/Stores", "app/json");
    }

    public async Task<ApiResult<Loyalty>> GetCustomerLoyalty(LittleBillGetCustomerLoyaltyPayload request)
    {
        return await _UniversalApiRequestService.ExecutePost<Loyalty>("/LittleBill/Loyalty", request, "app/json");
    }
}
