/*
 * Serves product reads from the in-memory catalog returned by ConfigDataStore.GetConfigObject and
 * sends product writes to the server through ProductApiService. The list queries keep only
 * service-type, non-historic products (or active, non-historic service sets) and then narrow them
 * by filters or by category. Each write awaits the API call and, only when it reports success,
 * copies the server's returned product into the local catalog via RefreshCachedProduct, then calls
 * Helper.SetChanges with the Products flag. Reload and cancel run the same refresh after a fetch
 * but raise no change flag. The API-backed methods return the ApiResult as they received it.
 */
using Brimera.Common;
using Brimera.TechnicalServices;
using System;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Caching.Memory;


namespace Brimera.Objects.Services.BusinessServices
{
    public class ProductService
    {
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly ProductApiService _ApiService;
        private readonly IMemoryCache _MemoryCache;

        public ProductService(ConfigDataStore configDataStore, ProductApiService  apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService; 
            _MemoryCache = memoryCache;
        }

        /// <summary>
        /// Filters are applied in order and composed lazily. Nothing is evaluated until ToList at
        /// the end, so each call returns a fresh list built from the current catalog contents.
        /// </summary>
        public List<Product> GetProducts(ProductFilters filters)
        {
            var products = _ConfigDataStore.GetConfigObject().Products.AsQueryable();
        
            // Base set for every search: only service-type products that are not historic, so
            // service sets and historic items never appear here, whatever the filters.
            products = products.Where(it => it.ProductType == EProductType.Service && it.ProductStatus != EProductStatus.Historic);

            // Category and subcategory filters are case-insensitive prefix matches. An empty or
            // null filter value skips the step, and once the filter is set, products with no
            // category name are excluded.
            if ( !string.IsNullOrEmpty(filters.ProductCategoryNameStartWith) )
                products = products.Where(it => !string.IsNullOrEmpty(it.ProductCategoryName) && 
                                                 it.ProductCategoryName.StartsWith(filters.ProductCategoryNameStartWith, StringComparison.InvariantCultureIgnoreCase));

            if (!string.IsNullOrEmpty(filters.ProductSubCategoryNameStartWith))
                products = products.Where(it => !string.IsNullOrEmpty(it.ProductSubCategoryName) && 
                                                 it.ProductSubCategoryName.StartsWith(filters.ProductSubCategoryNameStartWith, StringComparison.InvariantCultureIgnoreCase));
        
            if (!string.IsNullOrEmpty(filters.Keywords))
            {
                var keywords = filters.Keywords;
                // Terms of one or two characters match only at the start of a value, while longer
                // terms match anywhere; both ignore case. For example, 'ca' matches 'Cable' but
                // not 'Decal', whereas 'cab' matches both 'Cable' and 'Scabbard'.
                Func<string, bool> match = keywords.Length <= 2
                    ? value => !string.IsNullOrEmpty(value) && value.StartsWith(keywords, StringComparison.InvariantCultureIgnoreCase)
                    : value => !string.IsNullOrEmpty(value) && value.IndexOf(keywords, StringComparison.InvariantCultureIgnoreCase) >= 0;

                // A product passes if the term is found in its name, internal code or barcode.
                // Null or empty fields simply fail to match.
                products = products.Where(it => match(it.Name) ||
                                                 match(it.InternalCode) ||
                                                 match(it.BarCode));
            }

            // A null IsActive keeps active and inactive products alike. True or false keeps only
            // products with that exact flag.
            if (filters.IsActive != null)
                products = products.Where(it => it.IsActive == filters.IsActive.Value);

            return products.ToList();
        }

        /// <summary>
        /// The subcategory wins when both arguments are given. A category alone is expanded to the
        /// ids of its subcategories in the catalog, and products are matched through their
        /// subcategory, so a category with no subcategories yields an empty list. With neither
        /// argument, every non-historic service product is returned.
        /// </summary>
        public List<Product> GetProductsForCategorySelection(ProductCategory? category, ProductSubCategory? subCategory)
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            var allProducts = configObject.Products
                .Where(it => it.ProductType == EProductType.Service && it.ProductStatus != EProductStatus.Historic)
                .ToList();

            if (subCategory != null)
            {
                return allProducts.Where(p => p.ProductSubCategoryId == subCategory.ProductSubCategoryId).ToList();
            }
            else if (category != null)
            {
                var subCategoryIds = configObject.ProductSubCategories
                    .Where(sc => sc.ProductCategoryId == category.ProductCategoryId)
                    .Select(sc => sc.ProductSubCategoryId)
                    .ToHashSet();
                return allProducts.Where(p => subCategoryIds.Contains(p.ProductSubCategoryId)).ToList();
            }
            else
            {
                return allProducts;
            }
        }

        /// <summary>
        /// Fetches straight from the server and leaves the local catalog untouched, unlike
        /// ReloadProductApiAsync.
        /// </summary>
        public Task<ApiResult<Product>> GetServerProduct(Guid productId)
        {
            return _ApiService.GetProductApiSync(productId);
        }

        public Product GetProduct(Guid productId)
        {
            return _ConfigDataStore.GetProduct(productId);
        }

        public async Task<ApiResult<Product>> ReloadProductApiAsync(Product product)
        {
            // The local product is replaced only when the server answered with data. A failed or
            // empty result leaves the catalog as it was and is still returned.
            var apiResult = await _ApiService.GetProductApiSync(product.ProductId);
            if ( apiResult.IsSuccess && apiResult.Data != null )
                _ConfigDataStore.RefreshCachedProduct( product, apiResult.Data );
            return apiResult;
        }

        /// <summary>
        /// Discards local edits by refetching the product and overwriting the cached one. This does
        /// not raise the Products change flag.
        /// </summary>
        public async Task<ApiResult<Product>> CancelChangesApiAsync(Product product)
        {
            var apiResult = await _ApiService.GetProductApiSync(product.ProductId);
            if ( apiResult.IsSuccess && apiResult.Data != null )
                _ConfigDataStore.RefreshCachedProduct( product, apiResult.Data );
            return apiResult;
        }
        
        public async Task<ApiResult<Product>> SaveProductApiAsync(Product product)
        {
            // The change flag is set only after a successful save that returned the stored
            // product. A failed save neither touches the catalog nor marks products as changed.
            var apiResult = await _ApiService.SaveProductApiAsync(product);
            if (apiResult.IsSuccess && apiResult.Data != null)
            {
                _ConfigDataStore.RefreshCachedProduct( product, apiResult.Data );
                Helper.SetChanges(ETransferConfigDataFlag.Products);
            }
            return apiResult;
        }

        public async Task<ApiResult<Product>> CreateProductApiAsync(CreateProductRequest createProductRequest)
        {
            var apiResult = await _ApiService.CreateProductApiAsync(createProductRequest);
            if (apiResult.IsSuccess && apiResult.Data != null)
            {
                // The request's ProductToCreate is the local object handed to
                // RefreshCachedProduct, together with the created product returned by the server.
                _ConfigDataStore.RefreshCachedProduct(createProductRequest.ProductToCreate, apiResult.Data);
                Helper.SetChanges(ETransferConfigDataFlag.Products);
            }
            return apiResult;
        }

        public async Task<ApiResult<bool>> DeleteProductApiAsync(Product product)
        {
            // The delete result carries only a flag, so success alone triggers the catalog update,
            // and no replacement product is passed.
            var apiResult = await _ApiService.DeleteProductApiAsync(product, false);
            if ( apiResult.IsSuccess )
            {
                _ConfigDataStore.RefreshCachedProduct(product, null);
                Helper.SetChanges(ETransferConfigDataFlag.Products);
            }
            return apiResult;
        }

        public async Task<ApiResult<Product[]>> UpdateProductsApiAsync(UpdateProductRequest updateProductRequest)
        {
            var apiResult = await _ApiService.UpdateProductsApiAsync(updateProductRequest);
            if (apiResult.IsSuccess && apiResult.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                foreach(var product in apiResult.Data )
                {
                    // Only products already present in the local catalog are refreshed, and a
                    // returned product with no matching ProductId is skipped. The change flag is
                    // still raised once after the loop.
                    var existingProduct = configObject.Products.Where(it => it.ProductId == product.ProductId).FirstOrDefault();
                    if (existingProduct != null) _ConfigDataStore.RefreshCachedProduct(existingProduct, product);
                }
                Helper.SetChanges(ETransferConfigDataFlag.Products);
            }
            return apiResult;
        }

        public async Task<ApiResult<ProductSuppliers>> SaveProductSuppliersApiAsync(ProductSuppliers productSuppliers)
        {
            var apiResult = await _ApiService.SaveProductSuppliersApiAsync(productSuppliers);
            if (apiResult.IsSuccess && apiResult.Data != null)
            {
                // The product is refreshed before its suppliers, and both use the server's
                // returned copy rather than the submitted one.
                _ConfigDataStore.RefreshCachedProduct(productSuppliers.Product, apiResult.Data.Product);
                _ConfigDataStore.RefreshProductSuppliers(apiResult.Data.Product, apiResult.Data.Suppliers);
                Helper.SetChanges(ETransferConfigDataFlag.Products);
            }
            return apiResult;
        }

        public ProductConfiguration GetProductConfiguration(Guid productConfigurationId)
        {
            // First throws if no configuration has this id.
            return _ConfigDataStore.GetConfigObject().ProductConfigurations.Where(it => it.ProductConfigurationId == productConfigurationId).First();
        }

        public List<Product> GetSpSetProducts()
        {
            // Service sets are the counterpart to GetProducts: they have type ServicesSet, are not
            // historic and have IsActive true.
            return _ConfigDataStore.GetConfigObject().Products.Where(it => it.ProductType == EProductType.ServicesSet
                                                                              && it.ProductStatus != EProductStatus.Historic
                                                                              && it.IsActive == true).ToList();
        }


        public ProductConfiguration[] GetProductConfigurations()
        {
            // A null configuration array becomes an empty one, so callers can iterate without a
            // null check.
            return _ConfigDataStore.GetConfigObject().ProductConfigurations ?? [];
        }

        public ProductSetPage[] GetProductSetPages()
        {
            // ToArray gives callers their own array, so reordering or replacing entries in it
            // leaves the catalog's collection as it was.
            return _ConfigDataStore.GetConfigObject().ProductSetPages.ToArray();
        }

    }
}
