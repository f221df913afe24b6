/*
 * Keeps brands in the shared configuration object from ConfigDataStore in step with the brand API.
 * Reads come straight from that in-memory configuration. The cancel, save and delete methods first
 * call BrandApiService. Only when that call succeeds do they write the outcome into
 * configObject.Brands through ListHelper.AddOrReplace. Save and delete also raise the Brands
 * change flag, but cancel does not.
 */
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
    public class BrandService
    {
        #region Fields
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly BrandApiService _ApiService;
        private readonly IMemoryCache _MemoryCache;
        #endregion

        #region CTor
        public BrandService(ConfigDataStore configDataStore, BrandApiService apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService;
            _MemoryCache = memoryCache;
        }
        #endregion


        #region Methods

        /// <summary>
        /// ToList builds a new list, so adding or removing items in the result leaves
        /// configObject.Brands unchanged, though the Brand objects are shared.
        /// </summary>
        public List<Brand> GetBrands()
        {
            return _ConfigDataStore.GetConfigObject().Brands.AsQueryable().ToList();
        }

        /// <summary>
        /// Returns null when no brand in the configuration has the given id.
        /// </summary>
        public Brand? GetBrand(Guid brandId)
        {
            return _ConfigDataStore.GetConfigObject().Brands.FirstOrDefault(it => it.BrandId == brandId);
        }

        /// <summary>
        /// Fetches the brand again from the API and puts the returned copy in place of the local
        /// one, dropping unsaved edits. It returns the API result whether or not the local list was
        /// touched.
        /// </summary>
        public async Task<TechnicalServices.ApiResult<Brand>> CancelChangesApiAsync(Brand brand)
        {
            var getBrandResult = await _ApiService.GetBrandApiAsync(brand);
            // A success with null Data leaves the local list untouched.
            if (getBrandResult.IsSuccess && getBrandResult.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                //LOCAL
                configObject.Brands = ListHelper.AddOrReplace(configObject.Brands, brand, getBrandResult.Data);
            }

            return getBrandResult;
        }

        public async Task<TechnicalServices.ApiResult<Brand>> SaveBrandApiAsync(Brand brand)
        {
            var saveResult = await _ApiService.SaveBrandApiAsync(brand);

            if (saveResult.IsSuccess && saveResult.Data != null)
            {

                //LOCAL
                var configObject = _ConfigDataStore.GetConfigObject();
                // The server's returned object, not the brand that was passed in, goes into the
                // list.
                configObject.Brands = ListHelper.AddOrReplace(configObject.Brands, brand, saveResult.Data);
                Helper.SetChanges(ETransferConfigDataFlag.Brands);
                //RESULT
                return saveResult;
            }
            // Failures come back unchanged and leave the local configuration as it was.
            return saveResult;
        }

        public async Task<TechnicalServices.ApiResult<bool>> DeleteBrandApiAsync(Brand brand)
        {
            var deleteResult = await _ApiService.DeleteBrandApiAsync(brand);

            // Only IsSuccess is checked, because a bool result carries no reference to test for
            // null.
            if (deleteResult.IsSuccess)
            {
                //LOCAL
                var configObject = _ConfigDataStore.GetConfigObject();
                // Null is passed as the replacement value for this brand.
                configObject.Brands = ListHelper.AddOrReplace(configObject.Brands, brand, null);
                Helper.SetChanges(ETransferConfigDataFlag.Brands);
            }

            return deleteResult;
        }

        #endregion
    }
}
