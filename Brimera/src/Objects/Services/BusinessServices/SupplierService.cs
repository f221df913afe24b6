/*
 * Serves suppliers from the shared configuration object and keeps that object in step with the
 * server. Queries filter in memory by linked product and by name keywords. The three API methods
 * call SupplierApiService first and touch the local list only on success. Save and delete also
 * raise the Suppliers change flag, while reverting does not.
 */
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices;

public class SupplierService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly SupplierApiService _ApiService;
    private readonly IMemoryCache _MemoryCache;

    public SupplierService(ConfigDataStore configDataStore,
        SupplierApiService apiService,
        IMemoryCache memoryCache)
    {
        _ConfigDataStore = configDataStore;
        _ApiService = apiService;
        _MemoryCache = memoryCache;
    }

    public List<Supplier> GetSuppliers(SupplierFilters filters)
    {
        ConfigObject configObject = _ConfigDataStore.GetConfigObject();

        IQueryable<Supplier> suppliers = configObject.Suppliers.AsQueryable();

        // The product filter goes through the ProductSuppliers link table and collects the
        // supplier ids paired with that product.
        if (filters.ProductId != null)
        {
            var supplierIdList = configObject.ProductSuppliers.Where(it => it.ProductId == filters.ProductId.Value).Select(it => it.SupplierId).ToList();
            suppliers = suppliers.Where(it => supplierIdList.Contains(it.SupplierId));
        }

        if (!string.IsNullOrEmpty(filters.Keywords))
        {
            var trimmedKeywords = filters.Keywords.Trim();

            // Short keywords match the start of the name and longer ones match anywhere, both
            // ignoring case: "ab" finds "Abel" but not "Cabot", while "abo" finds "Cabot".
            // Whitespace-only keywords trim to an empty string and match every supplier that has a
            // name.
            if (trimmedKeywords.Length <= 2)
            {
                suppliers = suppliers.Where(it => !string.IsNullOrEmpty(it.Name) && it.Name.StartsWith(trimmedKeywords, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                suppliers = suppliers.Where(it => !string.IsNullOrEmpty(it.Name) && it.Name.IndexOf(trimmedKeywords, StringComparison.InvariantCultureIgnoreCase) >= 0);
            }
        }

        return suppliers.ToList();
    }

    public Supplier? GetSupplier(Guid supplierId)
    {
        return _ConfigDataStore.GetConfigObject().Suppliers.FirstOrDefault(it => it.SupplierId == supplierId);
    }

    /// <summary>
    /// Refetches the supplier from the API and puts the server's copy in place of the local entry.
    /// No change flag is raised here, unlike save and delete.
    /// </summary>
    public async Task<ApiResult<Supplier>> CancelChangesApiAsync(Supplier supplier)
    {
        ApiResult<Supplier> apiResult = await _ApiService.GetSupplierApiAsync(supplier);

        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            configObject.Suppliers = ListHelper.AddOrReplace(configObject.Suppliers, supplier, apiResult.Data);
        }

        return apiResult;
    }

    public async Task<ApiResult<Supplier>> SaveSupplierApiAsync(Supplier supplier)
    {
        ApiResult<Supplier> apiResult = await _ApiService.SaveSupplierApiAsync(supplier);

        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            configObject.Suppliers = ListHelper.AddOrReplace(configObject.Suppliers, supplier, apiResult.Data);
            Helper.SetChanges(ETransferConfigDataFlag.Suppliers);
        }

        return apiResult;
    }

    public async Task<ApiResult<bool>> DeleteSupplierApiAsync(Supplier Supplier)
    {
        ApiResult<bool> apiResult = await _ApiService.DeleteSupplierApiAsync(Supplier);

        if (apiResult.IsSuccess)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            // Passes null as the replacement for the deleted supplier. This runs only when the API
            // reports success, and the boolean payload itself is not checked.
            configObject.Suppliers = ListHelper.AddOrReplace<Supplier>(configObject.Suppliers, Supplier, null);
            Helper.SetChanges(ETransferConfigDataFlag.Suppliers);
        }

        return apiResult;
    }
}
