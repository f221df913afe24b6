/*
 * Manages a product's size and colour grid through the shared universal API client. Each method
 * returns the whole ProductConfigurationMatrix, so a caller can replace its local grid after any
 * change without fetching it again. Selections and barcode generation are POSTed, and cell edits
 * are PUT, either one cell or a bulk request. Unlike the other services, these methods return the
 * client's Task directly instead of awaiting it.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    /// <summary>
    /// Calls the size / color / barcode variant family of endpoints on
    /// <see cref="IUniversalApiService"/>.
    /// </summary>
    public class ProductConfigurationApiService
    {
        /// <summary>
        /// Shared by all calls below; set once in the constructor and readonly afterwards.
        /// </summary>
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductConfigurationApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        /// <summary>
        /// Without async, an exception thrown while ExecuteGetWithId builds its task reaches the
        /// caller directly instead of being stored in the returned task.
        /// </summary>
        public Task<ApiResult<ProductConfigurationMatrix>> GetMatrixApiAsync(Guid productId)
        {
            return _UniversalApiRequestService.ExecuteGetWithId<ProductConfigurationMatrix>(
                "/ProductConfiguration/Matrix",
                productId.ToString());
        }

        /// <summary>
        /// The size ids go in a ProductConfigurationSelection with the product id; the returned
        /// matrix reflects the server's grid after the change.
        /// </summary>
        public Task<ApiResult<ProductConfigurationMatrix>> SetSizesApiAsync(Guid productId, Guid[] sizeIds)
        {
            return _UniversalApiRequestService.ExecutePost<ProductConfigurationMatrix>(
                "/ProductConfiguration/Sizes",
                new ProductConfigurationSelection { ProductId = productId, Ids = sizeIds });
        }

        /// <summary>
        /// Same payload shape as SetSizesApiAsync, sent to the Colors route, so the two selections
        /// are set by separate requests.
        /// </summary>
        public Task<ApiResult<ProductConfigurationMatrix>> SetColorsApiAsync(Guid productId, Guid[] colorIds)
        {
            return _UniversalApiRequestService.ExecutePost<ProductConfigurationMatrix>(
                "/ProductConfiguration/Colors",
                new ProductConfigurationSelection { ProductId = productId, Ids = colorIds });
        }

        /// <summary>
        /// Updates one cell with PUT; UpdateCellsApiAsync does the same for many cells in one
        /// request.
        /// </summary>
        public Task<ApiResult<ProductConfigurationMatrix>> UpdateCellApiAsync(ProductConfigurationCellRequest cell)
        {
            return _UniversalApiRequestService.ExecutePut<ProductConfigurationMatrix>(
                "/ProductConfiguration/Cell",
                cell);
        }

        public Task<ApiResult<ProductConfigurationMatrix>> UpdateCellsApiAsync(ProductConfigurationBulkRequest request)
        {
            return _UniversalApiRequestService.ExecutePut<ProductConfigurationMatrix>(
                "/ProductConfiguration/Bulk",
                request);
        }

        /// <summary>
        /// Only ProductId is set in the selection; Ids stays at its default.
        /// </summary>
        public Task<ApiResult<ProductConfigurationMatrix>> GenerateBarCodesApiAsync(Guid productId)
        {
            return _UniversalApiRequestService.ExecutePost<ProductConfigurationMatrix>(
                "/ProductConfiguration/BarCodes",
                new ProductConfigurationSelection { ProductId = productId });
        }

        /// <summary>
        /// Source and target products both go in one request, and the returned matrix is the target
        /// product's grid.
        /// </summary>
        public Task<ApiResult<ProductConfigurationMatrix>> CopyApiAsync(Guid sourceProductId, Guid productId)
        {
            return _UniversalApiRequestService.ExecutePost<ProductConfigurationMatrix>(
                "/ProductConfiguration/Copy",
                new ProductConfigurationCopyRequest { SourceProductId = sourceProductId, ProductId = productId });
        }
    }
}
