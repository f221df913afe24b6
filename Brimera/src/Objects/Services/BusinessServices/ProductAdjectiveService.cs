/*
 * Serves product adjectives from the config object held by ConfigDataStore and keeps that list in
 * step with ProductAdjectiveApiService. Reads filter the in-memory list. Save, delete and cancel
 * call the API first and update the list only after a successful result. Save and delete also
 * raise the Products change flag through Helper.SetChanges; cancel only refreshes the local entry.
 */
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices;

public class ProductAdjectiveService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;

    private readonly ProductAdjectiveApiService _ApiService;

    public ProductAdjectiveService(ConfigDataStore configDataStore, ProductAdjectiveApiService apiService, IMemoryCache memoryCache)
    {
        _ConfigDataStore = configDataStore;

        _ApiService = apiService;
        _MemoryCache = memoryCache;
    }

    #region Adjectives

    /// <summary>
    /// Returns distinct categories in ascending order. With includeBracketCategories false,
    /// adjectives whose category starts with '[' are dropped first, so "[x]" is excluded while "x["
    /// stays.
    /// </summary>
    public List<string> GetCategories(bool includeBracketCategories = true)
    {
        if(includeBracketCategories)
        {
            return [.. _ConfigDataStore.GetConfigObject().Adjectives.Select(it=>it.Category).Distinct().OrderBy(it=>it)];
        }
        else
        {
            return [.. _ConfigDataStore.GetConfigObject().Adjectives.Where(adj=>!adj.Category.StartsWith('[')).Select(it=>it.Category).Distinct().OrderBy(it=>it)];
        }
    }

    /// <summary>
    /// A null or empty category returns all adjectives; otherwise only exact matches are kept, in a
    /// new list.
    /// </summary>
    public List<Adjective> GetProductAdjectives(string? adjectiveCategory = null)
    {
        var config  = _ConfigDataStore.GetConfigObject();
        if (string.IsNullOrEmpty(adjectiveCategory))
            return config.Adjectives.ToList();
        else
            return config.Adjectives.Where(adj=>adj.Category == adjectiveCategory).ToList();
    }

    public async Task<TechnicalServices.ApiResult<Adjective>> SaveProductAdjectiveApiAsync(Adjective adjective)
    {
        var apiResult = await _ApiService.SaveProductAdjectiveApiAsync(adjective);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.Adjectives = Brimera.Common.ListHelper.AddOrReplace(result.Adjectives, adjective, apiResult.Data);

            Helper.SetChanges(ETransferConfigDataFlag.Products);
        }

        return apiResult;
    }

    public async Task<TechnicalServices.ApiResult<bool>> DeleteProductAdjectiveApiAsync(Adjective adjective)
    {
        // Success alone is enough here, as the bool payload holds no adjective; the local entry is
        // passed with null in place of a replacement.
        var apiResult = await _ApiService.DeleteProductAdjectiveApiAsync(adjective);
        if (apiResult.IsSuccess)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.Adjectives = Brimera.Common.ListHelper.AddOrReplace(result.Adjectives, adjective, null);

            Helper.SetChanges(ETransferConfigDataFlag.Products);
        }

        return apiResult;
    }

    public async Task<TechnicalServices.ApiResult<Adjective>> CancelChangesApiAsync(Adjective adjective)
    {
        // Discards local edits by re-reading the adjective from the API and replacing the edited
        // entry with the server copy.
        var apiResult = await _ApiService.GetAdjectiveApiAsync(adjective);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.Adjectives = Brimera.Common.ListHelper.AddOrReplace(result.Adjectives, adjective, apiResult.Data);
        }

        return apiResult;
    }
    #endregion
}
