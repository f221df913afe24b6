/*
 * Lists, saves and deletes product items through the shared universal API client: listing is by
 * product page id, saving posts the whole item, and deleting sends only its id.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class ProductItemApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductItemApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        /// <summary>
        /// The id here is the page's, not an item's, and the result is the array of items on that
        /// page.
        /// </summary>
        public async Task<ApiResult<ProductItem[]>> GetProductItemsApiAsync(Guid productPageId)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<ProductItem[]>(
                "/ProductItem/ProductItems",
                productPageId.ToString());
        }

        public async Task<ApiResult<ProductItem>> SaveProductItemApiAsync(ProductItem productItem)
        {
            return await _UniversalApiRequestService.ExecutePost<ProductItem>(
                "/ProductItem/ProductItem",
                productItem);
        }

        /// <summary>
        /// Only ProductItemId is read from the argument; the rest of the item is not sent.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductItemApiAsync(ProductItem productItem)
        {
            return await _UniversalApiRequestService.ExecuteDelete(
                "/ProductItem/ProductItem",
                productItem.ProductItemId.ToString());
        }
    }
}
