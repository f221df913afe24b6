/*
 * Finds the set that belongs to a product by searching the ProductSets list of the configuration
 * object held by ConfigDataStore, without calling the server.
 */
using Brimera.Common;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.Objects.Services.BusinessServices
{
    public class ProductSetService
    {
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly ProductSetApiService _ApiService;
        private readonly IMemoryCache _MemoryCache;

        public ProductSetService(ConfigDataStore configDataStore, ProductSetApiService  apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService; 
            _MemoryCache = memoryCache;
        }

        /// <summary>
        /// Returns null when no set belongs to this product.
        /// </summary>
        public ProductSet GetProductSet( Guid productId)
        {
            // If several sets share the same product id, the first one in list order is returned.
            return _ConfigDataStore.GetConfigObject().ProductSets.Where( it => it.ProductId == productId).FirstOrDefault();
        }

    }
}
