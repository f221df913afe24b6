/*
 * Client for the subcategory endpoints. Each call is passed to the injected universal API service,
 * and its ApiResult comes back unchanged. Save posts the whole object. Reads use either the list
 * route or the single route with the id as a string. Delete uses that same single route with the
 * DELETE verb. The class holds no state besides the service reference.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    /// <summary>
    /// Subcategory CRUD. Overloads that take the object only forward its ProductSubCategoryId.
    /// </summary>
    public class ProductSubCategoryApiService
    {
        /// <summary>
        /// Set once in the constructor and never reassigned. Every method goes through it.
        /// </summary>
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductSubCategoryApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        public async Task<ApiResult<ProductSubCategory>> SaveProductSubCategoryApiAsync(ProductSubCategory productSubCategory)
        {
            // This route is also used for GET by id and for DELETE, so the HTTP verb alone picks
            // the action.
            return await _UniversalApiRequestService.ExecutePost<ProductSubCategory>(
                "/ProductSubCategory/ProductSubCategory",
                productSubCategory);
        }

        /// <summary>
        /// Returns every subcategory. No parent category filter is applied on this call.
        /// </summary>
        public async Task<ApiResult<ProductSubCategory[]>> GetProductSubCategoriesApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<ProductSubCategory[]>(
                 "/ProductSubCategory/ProductSubCategories");
        }

        public async Task<ApiResult<ProductSubCategory>> GetProductSubCategoryApiAsync(Guid subCategoryId)
        {
            // The Guid goes out in its default ToString form, for example
            // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, with hyphens and no braces.
            return await _UniversalApiRequestService.ExecuteGetWithId<ProductSubCategory>(
                      "/ProductSubCategory/ProductSubCategory",
                      subCategoryId.ToString());
        }

        public async Task<ApiResult<ProductSubCategory>> GetProductSubCategoryApiAsync(ProductSubCategory productSubCategory)
        {
            // A null argument throws NullReferenceException before any request is sent, because
            // the id is read first.
            return await GetProductSubCategoryApiAsync(productSubCategory.ProductSubCategoryId);
        }

        /// <summary>
        /// Deletion by id. The result reflects the server's success flag.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductSubCategoryApiAsync(Guid subCategoryId)
        {
            return await _UniversalApiRequestService.ExecuteDelete(
                      "/ProductSubCategory/ProductSubCategory",
                      subCategoryId.ToString());
        }

        public async Task<ApiResult<bool>> DeleteProductSubCategoryApiAsync(ProductSubCategory productSubCategory)
        {
            return await DeleteProductSubCategoryApiAsync(productSubCategory.ProductSubCategoryId);
        }
    }
}
