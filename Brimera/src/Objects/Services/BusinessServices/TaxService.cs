/*
 * Reads taxes from the configuration object held by ConfigDataStore and keeps that local list in
 * step with the server through TaxApiService. The lookups keep only active taxes with a non-empty
 * TaxId. The async methods call the API first and change the local list only when the call
 * succeeds, swapping the entry through ListHelper.AddOrReplace.
 */
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
	public class TaxService
	{
        readonly ConfigDataStore _ConfigDataStore;
        readonly IMemoryCache _MemoryCache;
        readonly TaxApiService _ApiService;

        public TaxService(ConfigDataStore configDataStore, TaxApiService apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService;
            _MemoryCache = memoryCache;
        }

        /// <summary>
        /// Sorted ascending by Value, so rates 20, 5.5 and 10 come back as 5.5, 10, 20.
        /// </summary>
        public List<Tax> GetTaxes()
        {
            return _ConfigDataStore.GetConfigObject().Taxes.Where(it => it.IsActive 
                                                                     && it.TaxId != Guid.Empty).OrderBy(it=>it.Value).ToList();
        }

        /// <summary>
        /// First throws InvalidOperationException when no active tax has exactly this name. When
        /// several match, the first in stored order wins. GetTaxeId follows the same rule for ids.
        /// </summary>
        public Tax GetTaxe(string taxName)
        {
            return _ConfigDataStore.GetConfigObject().Taxes.Where(it => it.IsActive
                                                                     && it.TaxId != Guid.Empty
                                                                     && it.Name == taxName).First();
        }

        public Tax GetTaxeId(Guid taxId)
        {
            return _ConfigDataStore.GetConfigObject().Taxes.Where(it => it.IsActive
                                                                     && it.TaxId != Guid.Empty
                                                                     && it.TaxId == taxId).First();

        }

        /// <summary>
        /// Discards local edits by fetching the server's copy and putting it in place of the given
        /// tax. On failure or null data the local list stays as it is, and the result is still
        /// returned.
        /// </summary>
        public async Task<ApiResult<Tax>> CancelChangesTaxApiAsync(Tax tax)
        {
            var result = await _ApiService.GetTaxApiAsync(tax);

            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Taxes = ListHelper.AddOrReplace(configObject.Taxes, tax, result.Data);
            }

            return result;
        }

        public async Task<ApiResult<Tax>> SaveTaxApiAsync(Tax tax)
        {
            var result = await _ApiService.SaveTaxApiAsync(tax);

            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Taxes = ListHelper.AddOrReplace(configObject.Taxes, tax, result.Data);
                // Saving also raises the USER change flag; cancel and delete in this class do not.
                Helper.SetChanges(ETransferConfigDataFlag.USER);
            }

            return result;
        }

        public async Task<ApiResult<bool>> DeleteTaxApiAsync(Tax tax)
        {
            var result = await _ApiService.DeleteTaxApiAsync(tax);

            if (result.IsSuccess)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                // Once the server confirms the delete, null is passed as the replacement entry.
                configObject.Taxes = ListHelper.AddOrReplace(configObject.Taxes, tax, null);
            }

            return result;
        }
    }
}
