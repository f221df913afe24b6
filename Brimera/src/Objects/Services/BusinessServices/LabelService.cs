/*
 * Keeps labels and product-to-label assignments in an in-memory cache, fills it from the label
 * API, and updates it locally after each successful save so readers need no extra round trip.
 * Labels and product labels are loaded independently. A per-product lookup of label codes is built
 * lazily from the product labels and dropped whenever they are recached. Saves that succeed also
 * raise the StoreHardware change flag through Helper.
 */
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices;

public class LabelService
{
    private readonly LabelApiService _ApiService;
    private readonly IMemoryCache _MemoryCache;
    private readonly IBusinessContextAccessor? _BusinessContextAccessor;
    /// <summary>
    /// Computed on every access rather than stored, so the key follows whatever the optional
    /// accessor reports at call time.
    /// </summary>
    private string LabelsCacheKey => TenantCacheKey.ForCurrent("LabelService_Labels", _BusinessContextAccessor);
    private string ProductLabelsCacheKey => TenantCacheKey.ForCurrent("LabelService_ProductLabels", _BusinessContextAccessor);
    private string ProductLabelCodesLookupCacheKey => TenantCacheKey.ForCurrent("LabelService_ProductLabelCodesLookup", _BusinessContextAccessor);

    public LabelService(LabelApiService apiService, IMemoryCache memoryCache, IBusinessContextAccessor? businessContextAccessor = null)
    {
        _ApiService = apiService;
        _MemoryCache = memoryCache;
        _BusinessContextAccessor = businessContextAccessor;
    }

    /// <summary>
    /// True once any array has been cached under the current key, even an empty one.
    /// </summary>
    public bool IsLabelsLoaded => _MemoryCache.TryGetValue(LabelsCacheKey, out Label[]? _);
    public bool IsProductLabelsLoaded => _MemoryCache.TryGetValue(ProductLabelsCacheKey, out ProductLabel[]? _);

    public List<Label> GetLabels()
    {
        _MemoryCache.TryGetValue(LabelsCacheKey, out Label[]? labels);
        // Returns a new list sorted by Code, or an empty list when nothing is cached, so callers
        // can change it without touching the cache.
        return (labels ?? []).OrderBy(it => it.Code).ToList();
    }

    public List<Label> GetNamedLabels()
        => GetLabels().Where(it => it.IsNamed).OrderBy(it => it.Name, StringComparer.OrdinalIgnoreCase).ToList();

    public async Task SyncApiAsync()
    {
        // Runs the two loads one after the other and ignores their results; a failed load leaves
        // the previously cached array in place.
        await LoadLabelsApiAsync();
        await LoadProductLabelsApiAsync();
    }

    public async Task<ApiResult<Label[]>> LoadLabelsApiAsync()
    {
        var result = await _ApiService.GetLabelsApiAsync();
        if (result.IsSuccess && result.Data != null)
        {
            CacheLabels(result.Data);
        }

        return result;
    }

    public async Task<ApiResult<Label>> SaveLabelApiAsync(Label label)
    {
        var result = await _ApiService.SaveLabelApiAsync(label);
        if (result.IsSuccess && result.Data != null)
        {
            // GetLabels gives a sorted copy, so the array cached below ends up in Code order, with
            // the saved label either replacing its Code match or appended; with codes A and B
            // cached, saving B replaces it and saving C adds a third entry.
            var labels = GetLabels();
            var cached = labels.FirstOrDefault(it => it.Code == result.Data.Code);
            if (cached != null)
            {
                var index = labels.IndexOf(cached);
                labels[index] = result.Data;
            }
            else
            {
                labels.Add(result.Data);
            }
            CacheLabels(labels.ToArray());
            Helper.SetChanges(ETransferConfigDataFlag.StoreHardware);
        }

        return result;
    }

    public async Task<ApiResult<Label[]>> ReInitLabelsApiAsync()
    {
        var result = await _ApiService.ReInitLabelsApiAsync();
        if (result.IsSuccess && result.Data != null)
        {
            CacheLabels(result.Data);
            Helper.SetChanges(ETransferConfigDataFlag.StoreHardware);
        }

        return result;
    }

    public List<string> GetProductLabelCodes(Guid productId)
    {
        _MemoryCache.TryGetValue(ProductLabelsCacheKey, out ProductLabel[]? productLabels);
        return (productLabels ?? [])
            .Where(it => it.ProductId == productId)
            .Select(it => it.LabelCode)
            .ToList();
    }

    public Dictionary<Guid, List<string>> GetProductLabelCodesLookup()
    {
        // The same dictionary instance is handed to every caller until product labels are
        // recached, so a change made by one caller is seen by later callers.
        if (_MemoryCache.TryGetValue(ProductLabelCodesLookupCacheKey, out Dictionary<Guid, List<string>>? cached) && cached != null)
        {
            return cached;
        }

        _MemoryCache.TryGetValue(ProductLabelsCacheKey, out ProductLabel[]? productLabels);
        // Groups rows per product: rows (P1,A), (P1,B), (P2,A) give P1 -> [A,B] and P2 -> [A]. If
        // product labels are not loaded yet, an empty dictionary is cached and kept until the next
        // CacheProductLabels call.
        cached = (productLabels ?? [])
            .GroupBy(it => it.ProductId)
            .ToDictionary(g => g.Key, g => g.Select(it => it.LabelCode).ToList());
        _MemoryCache.Set(ProductLabelCodesLookupCacheKey, cached, DateTime.Now.AddDays(1000));

        return cached;
    }

    public List<ProductLabel> GetAllProductLabels()
    {
        _MemoryCache.TryGetValue(ProductLabelsCacheKey, out ProductLabel[]? productLabels);
        return (productLabels ?? []).ToList();
    }

    public async Task<ApiResult<ProductLabel[]>> LoadProductLabelsApiAsync()
    {
        var result = await _ApiService.GetProductLabelsApiAsync();
        if (result.IsSuccess && result.Data != null)
        {
            CacheProductLabels(result.Data);
        }

        return result;
    }

    public async Task<ApiResult<bool>> SaveProductLabelsApiAsync(Dictionary<Guid, List<string>> assignments)
    {
        var payload = assignments
            .Select(kv => new ProductLabelAssignment { ProductId = kv.Key, LabelCodes = (kv.Value ?? []).ToArray() })
            .ToArray();

        var result = await _ApiService.SaveProductLabelsApiAsync(payload);
        if (result.IsSuccess)
        {
            _MemoryCache.TryGetValue(ProductLabelsCacheKey, out ProductLabel[]? existing);
            // Replaces rather than merges: every cached row for a product named in assignments is
            // dropped and rebuilt from the payload, so a product sent with an empty or null list
            // ends with no rows, while products not named keep theirs.
            var cached = (existing ?? [])
                .Where(it => !assignments.ContainsKey(it.ProductId))
                .Concat(payload.SelectMany(a => a.LabelCodes.Select(code => new ProductLabel { ProductId = a.ProductId, LabelCode = code, xModifiedDate = DateTime.Now })))
                .ToArray();

            CacheProductLabels(cached);
            Helper.SetChanges(ETransferConfigDataFlag.StoreHardware);
        }

        return result;
    }

    private void CacheLabels(Label[] labels)
    {
        _MemoryCache.Set(LabelsCacheKey, labels, DateTime.Now.AddDays(1000));
    }

    private void CacheProductLabels(ProductLabel[] productLabels)
    {
        _MemoryCache.Set(ProductLabelsCacheKey, productLabels, DateTime.Now.AddDays(1000));
        // Removing the derived lookup makes GetProductLabelCodesLookup rebuild it from the new
        // rows on its next call.
        _MemoryCache.Remove(ProductLabelCodesLookupCacheKey);
    }
}
