/*
 * Wraps the product-supplier endpoint of the injected universal API service. Both methods use the
 * same path: GET reads by product id and POST saves the whole ProductSuppliers payload. Each
 * returns the service's task without awaiting it.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices;

public class ProductSupplierApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public ProductSupplierApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public Task<ApiResult<ProductSuppliers>> GetProductSuppliersAsync(System.Guid productId)
    {
        // The product Guid is sent in its default string form. This read selects the Medium client
        // configuration, while the save below leaves the configuration unspecified.
        return _UniversalApiRequestService.ExecuteGetWithId<ProductSuppliers>(
            "/Product/ProductSuppliers",
            productId.ToString(),
            "app/json",
            EHttpClientConfiguration.Medium);
    }

    public Task<ApiResult<ProductSuppliers>> SaveProductSuppliersAsync(ProductSuppliers productSuppliers)
    {
        return _UniversalApiRequestService.ExecutePost<ProductSuppliers>(
            "/Product/ProductSuppliers",
            productSuppliers,
            "app/json");
    }
}
