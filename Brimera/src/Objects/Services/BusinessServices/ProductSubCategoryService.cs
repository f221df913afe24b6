/*
 * Reads product subcategories from the in-memory catalog and writes them through
 * ProductSubCategoryApiService. After a successful call that returns data, the server's copy is
 * merged into the catalog's ProductSubCategories with ListHelper.AddOrReplace, and the result is
 * assigned back. Saves also raise the Products change flag; cancels do not.
 */
using Brimera.Common;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Brimera.Objects.Services.ApiServices;


namespace Brimera.Objects.Services.BusinessServices
{
    public class ProductSubCategoryService
    {
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly ProductSubCategoryApiService _ApiService;
        private readonly IMemoryCache _MemoryCache;

        public ProductSubCategoryService(ConfigDataStore configDataStore, ProductSubCategoryApiService  apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService; 
            _MemoryCache = memoryCache;
        }

        public List<ProductSubCategory> GetProductSubCategories( Guid productCategoryId)
        {
            // Returns an empty list when the category has no subcategories.
            return _ConfigDataStore.GetConfigObject().ProductSubCategories.Where( it => it.ProductCategoryId == productCategoryId ).ToList();
        }

        public ProductSubCategory? GetProductSubCategorie( Guid productSubCategoryId)
        {
            // Returns null rather than throwing when the id is unknown.
            return _ConfigDataStore.GetConfigObject().ProductSubCategories.Where( it => it.ProductSubCategoryId == productSubCategoryId ).FirstOrDefault();
        }

        public async Task<ApiResult<ProductSubCategory>> SaveProductSubCategoryApiAsync(ProductSubCategory productSubCategory)
        {
            var apiResult = await _ApiService.SaveProductSubCategoryApiAsync(productSubCategory);
            if ( apiResult.IsSuccess && apiResult.Data != null )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                // AddOrReplace receives both the local object and the server's copy. Its result is
                // assigned back, so afterwards the catalog holds whatever collection it returns.
                configObject.ProductSubCategories = ListHelper.AddOrReplace( configObject.ProductSubCategories , productSubCategory , apiResult.Data );
                // Subcategory changes are reported under the Products flag.
                Helper.SetChanges(ETransferConfigDataFlag.Products);
            }
            return apiResult;       
        }

        public async Task<ApiResult<ProductSubCategory>> CancelChangesSubCategoryApiAsync(ProductSubCategory productSubCategory)
        {
            // Refetching and overwriting the cached entry discards local edits without marking
            // anything as changed.
            var apiResult = await _ApiService.GetProductSubCategoryApiAsync(productSubCategory);
            if ( apiResult.IsSuccess && apiResult.Data != null )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.ProductSubCategories = ListHelper.AddOrReplace( configObject.ProductSubCategories , productSubCategory , apiResult.Data );
            }
            return apiResult; 
        }

    }
}
