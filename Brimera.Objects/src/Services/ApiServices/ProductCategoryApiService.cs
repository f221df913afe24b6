/*
 * Lists, saves, reads and deletes product categories through the shared universal API client,
 * sharing one route between the single-category GET, POST and DELETE. The overloads taking a
 * ProductCategory read ProductCategoryId and delegate to their Guid versions, so each verb's
 * request is built once.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class ProductCategoryApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductCategoryApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        /// <summary>
        /// Takes no filter; the server decides which categories come back.
        /// </summary>
        public async Task<ApiResult<ProductCategory[]>> GetProductCategoriesApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<ProductCategory[]>(
                "/ProductCategory/ProductCategories");
        }

        public async Task<ApiResult<ProductCategory>> SaveProductCategoryApiAsync(ProductCategory productCategory)
        {
            return await _UniversalApiRequestService.ExecutePost<ProductCategory>(
                "/ProductCategory/ProductCategory",
                productCategory);
        }

        /// <summary>
        /// The Guid is sent as its hyphenated string in the id segment.
        /// </summary>
        public async Task<ApiResult<ProductCategory>> GetProductCategoryApiAsync(Guid categoryId)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<ProductCategory>(
                "/ProductCategory/ProductCategory",
                categoryId.ToString());
        }

        /// <summary>
        /// Only ProductCategoryId is read; a null category throws before any request is made.
        /// </summary>
        public async Task<ApiResult<ProductCategory>> GetProductCategoryApiAsync(ProductCategory productCategory)
        {
            return await GetProductCategoryApiAsync(productCategory.ProductCategoryId);
        }

        /// <summary>
        /// Returns the client's ApiResult&lt;bool&gt; as it stands; a failed call is reported
        /// there, not thrown here.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductCategoryApiAsync(Guid categoryId)
        {
            return await _UniversalApiRequestService.ExecuteDelete(
                "/ProductCategory/ProductCategory",
                categoryId.ToString());
        }

        public async Task<ApiResult<bool>> DeleteProductCategoryApiAsync(ProductCategory productCategory)
        {
            return await DeleteProductCategoryApiAsync(productCategory.ProductCategoryId);
        }
    }
}
