/*
 * Serves product categories from ConfigDataStore's config object and syncs them with
 * ProductCategoryApiService. Saving and cancelling each call the API first. Only on success with
 * returned data do they put the server's copy in place of the local one through
 * ListHelper.AddOrReplace. Saving also raises the Products change flag through Helper.SetChanges;
 * cancelling does not, as it only discards local edits.
 */
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices;

public class ProductCategoryService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;

    private readonly ProductCategoryApiService _ApiService;

    public ProductCategoryService(ConfigDataStore configDataStore, ProductCategoryApiService apiService, IMemoryCache memoryCache)
    {
        _ConfigDataStore = configDataStore;

        _ApiService = apiService;
        _MemoryCache = memoryCache;
    }

    #region Product categories

    public List<ProductCategory> GetProductCategories()
    {
        // Returns a new list on each call; the category objects inside are the stored ones.
        return _ConfigDataStore.GetConfigObject().ProductCategories.ToList();
    }

    public async Task<TechnicalServices.ApiResult<ProductCategory>> SaveProductCategoryApiAsync(ProductCategory productCategory)
    {
        var apiResult = await _ApiService.SaveProductCategoryApiAsync(productCategory);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.ProductCategories = Brimera.Common.ListHelper.AddOrReplace(result.ProductCategories, productCategory, apiResult.Data);

            Helper.SetChanges(ETransferConfigDataFlag.Products);
        }

        return apiResult;
    }


    public async Task<TechnicalServices.ApiResult<ProductCategory>> CancelChangesCategoryApiAsync(ProductCategory productCategory)
    {
        // Re-reads the category from the API, so unsaved edits to the local object are replaced by
        // the server state.
        var apiResult = await _ApiService.GetProductCategoryApiAsync(productCategory);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.ProductCategories = Brimera.Common.ListHelper.AddOrReplace(result.ProductCategories, productCategory, apiResult.Data);
        }

        return apiResult;
    }
    #endregion
}
