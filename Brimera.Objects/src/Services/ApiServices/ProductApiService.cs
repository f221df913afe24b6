/*
 * Queries and changes products through the shared universal API client: filtered line lists,
 * single reads, incremental change feeds, saves, creation, deletion, bulk updates and supplier
 * lists. Each method forwards a route and a payload to the client, except two, which only delegate
 * to other methods here. The two GetModifiedProductsApiAsync overloads share one route and differ
 * only in how the id string is built, both with the Short client configuration.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Licences;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class ProductApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        public async Task<ApiResult<ProductLineResult>> GetProductLinesApiAsync(ProductFilters filters)
        {
            // The filters object is handed to ExecuteGetWithObject, which builds the GET request
            // from it rather than from an id string.
            return await _UniversalApiRequestService.ExecuteGetWithObject<ProductLineResult>(
                "/Product/ProductLines",
                filters);
        }

        public async Task<ApiResult<Product>> GetProductApiAsync(Guid productId)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<Product>(
                "/Product/Product",
                productId.ToString());
        }

        /// <summary>
        /// Despite its name this is asynchronous, awaiting GetProductApiAsync with the same id and
        /// returning its result.
        /// </summary>
        public async Task<ApiResult<Product>> GetProductApiSync(Guid productId)
        {
            return await GetProductApiAsync(productId);
        }

        /// <summary>
        /// Get all products modified since a given DateTime (v1).
        /// </summary>
        public async Task<ApiResult<ModifiedProductsResult>> GetModifiedProductsApiAsync(DateTime since)
        {
            // The "o" format is the round-trip pattern, keeping seven fractional-second digits and
            // the DateTime's Kind or offset in the id string.
            return await _UniversalApiRequestService.ExecuteGetWithId<ModifiedProductsResult>(
                "/Product/ModifiedProducts",
                since.ToString("o"),
                httpClientConfiguration: EHttpClientConfiguration.Short);
        }

        /// <summary>
        /// Get products modified since a given epoch and sequence (v2).
        /// </summary>
        public async Task<ApiResult<ModifiedProductsResult>> GetModifiedProductsApiAsync(string epoch, long seq, DateTime since)
        {
            // The epoch, sequence number and date are combined into one id string by
            // ModifiedProductsRequest.FormatV2, so the server tells v1 from v2 by the shape of
            // that string alone.
            return await _UniversalApiRequestService.ExecuteGetWithId<ModifiedProductsResult>(
                "/Product/ModifiedProducts",
                ModifiedProductsRequest.FormatV2(epoch, seq, since),
                httpClientConfiguration: EHttpClientConfiguration.Short);
        }

        public async Task<ApiResult<Product>> SaveProductApiAsync(Product product)
        {
            return await _UniversalApiRequestService.ExecutePost<Product>(
                "/Product/Product",
                product);
        }

        /// <summary>
        /// Create a product from a creation request.
        /// </summary>
        public async Task<ApiResult<Product>> CreateProductApiAsync(CreateProductRequest createProductRequest)
        {
            return await _UniversalApiRequestService.ExecutePost<Product>(
                "/Product/CreateProduct",
                createProductRequest);
        }

        public async Task<ApiResult<bool>> DeleteProductApiAsync(Guid productId, bool withdrawStock = false)
        {
            // With withdrawStock true the id gains a fixed suffix after a semicolon, e.g. id G
            // gives "G;SORTIR-STOCK"; with false it is G's plain string.
            return await _UniversalApiRequestService.ExecuteDelete(
                "/Product/Product",
                withdrawStock ? $"{productId};SORTIR-STOCK" : productId.ToString());
        }

        public async Task<ApiResult<bool>> DeleteProductApiAsync(Product product, bool withdrawStock = false)
        {
            return await DeleteProductApiAsync(product.ProductId, withdrawStock);
        }

        /// <summary>
        /// One request updates several products, and the server returns the resulting array.
        /// </summary>
        public async Task<ApiResult<Product[]>> UpdateProductsApiAsync(UpdateProductRequest updateProductRequest)
        {
            return await _UniversalApiRequestService.ExecutePost<Product[]>(
                "/Product/UpdateProducts",
                updateProductRequest);
        }

        public async Task<ApiResult<ProductSuppliers>> SaveProductSuppliersApiAsync(ProductSuppliers productSuppliers)
        {
            return await _UniversalApiRequestService.ExecutePost<ProductSuppliers>(
                      "/Product/ProductSuppliers",
                      productSuppliers);
        }
    }
}
