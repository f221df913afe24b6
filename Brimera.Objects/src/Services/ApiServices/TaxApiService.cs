/*
 * Wraps the tax and franchise VAT routes behind typed methods. Each method makes one call through
 * the injected IUniversalApiService with the Medium configuration and "app/json". The "/Tax/Tax"
 * route serves get, save and delete; the three differ only in which Execute method is called. The
 * overloads that take a Tax forward only its TaxId to the Guid versions, so both forms reach the
 * same request.
 */
using System.Threading.Tasks;

using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class TaxApiService
{
    /// <summary>
    /// Injected once by the constructor and never reassigned; every method sends its request
    /// through it.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;


    public TaxApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }


    /// <summary>
    /// Returns the ExecuteGet task directly without awaiting, so the caller gets that same task
    /// with its result or failure unchanged.
    /// </summary>
    public Task<ApiResult<Api.Universal.Payloads.FranchiseVatRates>> GetFranchiseVatRatesApiAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<Api.Universal.Payloads.FranchiseVatRates>("/FranchiseVat/Rates",
                                                                                                "app/json",
                                                                                                EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<int>> SetProductsToZeroVatApiAsync()
    {
        // The route takes no input, so an empty new object() is posted as the body. The int reply
        // is returned inside ApiResult as is.
        return _UniversalApiRequestService.ExecutePost<int>("/FranchiseVat/SetToZero", new object(), "app/json", "", "", EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<Tax[]>> GetTaxesApiAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<Tax[]>("/Tax/Taxes",
                                                                        "app/json",
                                                                        EHttpClientConfiguration.Medium);
    }

    /// <summary>
    /// The Guid is sent in its default ToString form, lower case with hyphens, e.g.
    /// 3f2504e0-4f89-11d3-9a0c-0305e82c3301.
    /// </summary>
    public async Task<ApiResult<Tax>> GetTaxApiAsync(Guid taxId)
    {
        return await _UniversalApiRequestService.ExecuteGetWithId<Tax>("/Tax/Tax",
                                                                       taxId.ToString(),
                                                                       "app/json",
                                                                       EHttpClientConfiguration.Medium);
    }

    /// <summary>
    /// Reads only tax.TaxId; every other field of the passed Tax is ignored.
    /// </summary>
    public async Task<ApiResult<Tax>> GetTaxApiAsync(Tax tax)
    {
        return await GetTaxApiAsync(tax.TaxId);
    }

    /// <summary>
    /// Posts the whole Tax as the body and returns the Tax from the reply, not the instance passed
    /// in.
    /// </summary>
    public async Task<ApiResult<Tax>> SaveTaxApiAsync(Tax tax)
    {
        return await _UniversalApiRequestService.ExecutePost<Tax>("/Tax/Tax",
                                                                 tax,
                                                                 "app/json",
                                                                 "",
                                                                 "",
                                                                 EHttpClientConfiguration.Medium);
    }

    /// <summary>
    /// Formats the id exactly as GetTaxApiAsync does; the bool in the result is the server's reply
    /// to the delete.
    /// </summary>
    public async Task<ApiResult<bool>> DeleteTaxApiAsync(Guid taxId)
    {
        return await _UniversalApiRequestService.ExecuteDelete("/Tax/Tax",
                                                                taxId.ToString(), 
																EHttpClientConfiguration.Medium);
    }

    /// <summary>
    /// Like the Get overload, forwards only tax.TaxId.
    /// </summary>
    public async Task<ApiResult<bool>> DeleteTaxApiAsync(Tax tax)
    {
        return await DeleteTaxApiAsync(tax.TaxId);
    }
}
