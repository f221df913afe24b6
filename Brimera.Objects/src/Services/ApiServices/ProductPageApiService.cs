/*
 * Lists, saves and deletes product pages through the shared universal API client. The list is
 * filtered by an object passed to ExecuteGetWithObject, and the delete overload that takes a
 * ProductPage reduces it to its id and delegates to the Guid version.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class ProductPageApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductPageApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        /// <summary>
        /// The filter object itself shapes the GET request, not an id string.
        /// </summary>
        public async Task<ApiResult<ProductPage[]>> GetProductPagesApiAsync(ProductPageFilter filter)
        {
            return await _UniversalApiRequestService.ExecuteGetWithObject<ProductPage[]>(
                 "/ProductPage/ProductPages",
                 filter);
        }

        public async Task<ApiResult<ProductPage>> SaveProductPageApiAsync(ProductPage productPage)
        {
            return await _UniversalApiRequestService.ExecutePost<ProductPage>(
                "/ProductPage/ProductPage",
                productPage);
        }

        /// <summary>
        /// The page id is sent as its hyphenated Guid string, and the client's
        /// ApiResult&lt;bool&gt; is returned unchanged.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductPageApiAsync(Guid pageId)
        {
            return await _UniversalApiRequestService.ExecuteDelete(
                     "/ProductPage/ProductPage",
                     pageId.ToString());
        }

        /// <summary>
        /// Reads only ProductPageId; a null page throws before any request.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductPageApiAsync(ProductPage productPage)
        {
            return await DeleteProductPageApiAsync(productPage.ProductPageId);
        }
    }
}
