/*
 * Builds the product items (grid cells with row, column and product) shown on a product page, and
 * keeps the shared configuration object in step after item saves and deletes. Reads take the
 * stored items from the keyboard or set item list. When the page's NameAlias1 is set, they also
 * generate items from active products of the named category and subcategory, laid out in a grid
 * with the configured column count. Every read result drops gift card products. Writes call the
 * API service first and change the cached lists and transfer flags only when that call succeeds.
 */
using Microsoft.Extensions.Caching.Memory;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects;
using System.Linq;
using Brimera.Common;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Services.BusinessServices
{
    public class ProductItemService
    {
        /// <summary>
        /// Source of the shared configuration object; its item lists are read here and replaced
        /// after successful API writes.
        /// </summary>
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly IMemoryCache _MemoryCache;
        private readonly ProductItemApiService _ApiService;
        private readonly ProductService _ProductService;
        /// <summary>
        /// Supplies the product page options, whose column count sets the grid width for generated
        /// items.
        /// </summary>
        private readonly SystemConfigurationStateService _SystemConfigurationStateService;

        public ProductItemService(
            ConfigDataStore configDataStore,
            IMemoryCache memoryCache,
            ProductItemApiService apiService,
            ProductService productService,
            SystemConfigurationStateService systemConfigurationStateService)
        {
            _ConfigDataStore = configDataStore;
            _MemoryCache = memoryCache;

            _ApiService = apiService;
            _ProductService = productService;
            _SystemConfigurationStateService = systemConfigurationStateService;
        }

        /// <summary>
        /// A null page yields an empty list. The configuration object is still fetched before that
        /// check.
        /// </summary>
        public IEnumerable<ProductItem> GetProductItems(ProductPage productPage)
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            if (productPage == null)
                return new List<ProductItem>();

            var productItems = new List<ProductItem>();
            // Standard pages read the keyboard item list and all other pages read the set item
            // list. ToList copies the matches, so the AddRange below never grows the cached list.
            if (productPage.IsStandardPageType)
                productItems = configObject.ProductItemsFromKeyboards.Where(it => it.ProductPageId == productPage.ProductPageId).ToList();
            else
                productItems = configObject.ProductItemsFromSets.Where(it => it.ProductPageId == productPage.ProductPageId).ToList();

            // A non-empty NameAlias1 marks a page whose content is generated from products. Stored
            // items keep their list order, and the generated items are appended after them.
            if (!string.IsNullOrEmpty(productPage.NameAlias1))
            {
                // The category and subcategory are both parsed from the alias. Either can come
                // back empty, and an empty part applies no filter below.
                var productCategoryName = ProductPage.GetProductCategory(productPage.NameAlias1);
                var productSubCategoryName = ProductPage.GetProductSubCategory(productPage.NameAlias1);

                var productFilters = new ProductFilters() { IsActive = true };
                IEnumerable<Product> products = _ProductService.GetProducts(productFilters);

                if (!string.IsNullOrEmpty(productCategoryName))
                    products = products.Where(it => it.ProductCategoryName == productCategoryName);
                if (!string.IsNullOrEmpty(productSubCategoryName))
                    products = products.Where(it => it.ProductSubCategoryName == productSubCategoryName);

                products = products.Where(it => it.ProductStatus != EProductStatus.Removed);
                // This sort keeps products of one subcategory next to each other.
                // ProductsToProductItems relies on that adjacency, because it starts a new grid
                // row on each subcategory change.
                products = products.OrderBy(it => it.ProductCategoryName).ThenBy(it => it.ProductSubCategoryName).ThenBy(it => it.Name);

                var productPageOptions = _SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions;
                var columns = productPageOptions.ProductPageColumns;

                productItems.AddRange(ProductsToProductItems(products, productPage.ProductPageId, columns));
            }
            else
            {
                // Pages without an alias hold only stored items, which are ordered by
                // OrderingIndex.
                productItems = productItems.OrderBy(it => it.OrderingIndex).ToList();
            }

            return WithoutGiftCards(productItems);
        }

        /// <summary>
        /// Binds the static filter to the configuration store's product lookup.
        /// </summary>
        private List<ProductItem> WithoutGiftCards(List<ProductItem> productItems)
        {
            return WithoutGiftCards(productItems, _ConfigDataStore.GetProduct);
        }

        /// <summary>
        /// Keeps items that have no ProductId, items whose product lookup returns null, and items
        /// whose product is not a gift card. For example, the items {no product, product P1
        /// standard, product P2 gift card} keep the first two.
        /// </summary>
        public static List<ProductItem> WithoutGiftCards(
            IEnumerable<ProductItem> productItems,
            Func<Guid, Product> getProduct)
        {
            return productItems
                .Where(it =>
                {
                    if (it.ProductId.HasValue)
                    {
                        var product = getProduct(it.ProductId!.Value);

                        return product == null || product.ProductType != EProductType.GiftCard;
                    }

                    return true;
                })
                .ToList();
        }

        /// <summary>
        /// Looks the page up only among set pages. First throws InvalidOperationException when no
        /// set page has this id. When there is no alias, stored items come back in list order, with
        /// no OrderingIndex sort.
        /// </summary>
        public IEnumerable<ProductItem> GetProductItemsById(Guid productPageId)
        {
            var configObject = _ConfigDataStore.GetConfigObject();

            var productPage = configObject.ProductPagesFromSets.Where(it => it.ProductPageId == productPageId).First();
            var productItems = new List<ProductItem>();
            if (productPage.IsStandardPageType)
                productItems = configObject.ProductItemsFromKeyboards.Where(it => it.ProductPageId == productPage.ProductPageId).ToList();
            else
                productItems = configObject.ProductItemsFromSets.Where(it => it.ProductPageId == productPage.ProductPageId).ToList();

            if (!string.IsNullOrEmpty(productPage.NameAlias1))
            {
                var productCategoryName = ProductPage.GetProductCategory(productPage.NameAlias1);
                var productSubCategoryName = ProductPage.GetProductSubCategory(productPage.NameAlias1);

                var productFilters = new ProductFilters() { IsActive = true };
                IEnumerable<Product> products = _ProductService.GetProducts(productFilters);

                if (!string.IsNullOrEmpty(productCategoryName))
                    products = products.Where(it => it.ProductCategoryName == productCategoryName);
                if (!string.IsNullOrEmpty(productSubCategoryName))
                    products = products.Where(it => it.ProductSubCategoryName == productSubCategoryName);

                products = products.Where(it => it.ProductStatus != EProductStatus.Removed);
                products = products.OrderBy(it => it.ProductCategoryName).ThenBy(it => it.ProductSubCategoryName).ThenBy(it => it.Name);

                var productPageOptions = _SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions;
                var columns = productPageOptions.ProductPageColumns;

                productItems.AddRange(ProductsToProductItems(products, productPage.ProductPageId, columns));
            }

            return WithoutGiftCards(productItems);
        }

        /// <summary>
        /// Lays products out left to right in rows of columnCount cells, and starts a new row
        /// whenever the subcategory changes. For example, with 3 columns and products A1..A4 in
        /// subcategory A followed by B1: A1 goes to (0,0), A2 to (0,1), A3 to (0,2), then A4 to
        /// (1,0), and B1 to (2,0). If columnCount is zero or less, every product gets its own row
        /// at column 0.
        /// </summary>
        public static List<ProductItem> ProductsToProductItems(
            IEnumerable<Product> products,
            Guid productPageId,
            int columnCount,
            DateTime? modifiedDate = null)
        {
            var productItems = new List<ProductItem>();

            var lastSubCategory = (string?)null;
            var row = 0;
            var columnIndex = 0;
            foreach (var product in products)
            {
                // A null lastSubCategory means no subcategory has been seen yet. If a product's
                // subcategory name is itself null, the next product takes this branch again, so
                // leaving a null subcategory never starts a new row.
                if (lastSubCategory == null)
                {
                    lastSubCategory = product.ProductSubCategoryName;
                }
                else if (lastSubCategory != product.ProductSubCategoryName)
                {
                    // A row break happens only if the current row already holds cells. This way, a
                    // subcategory that ends exactly at a row wrap leaves no empty row.
                    if (columnIndex > 0)
                    {
                        row++;
                        columnIndex = 0;
                    }
                    lastSubCategory = product.ProductSubCategoryName;
                }

                var productItem = ProductToProductItem(product, productPageId, row, columnIndex, modifiedDate);

                columnIndex++;
                // The row wraps after the last column is filled, so the next product starts at
                // column 0 of a new row.
                if (columnIndex >= columnCount)
                {
                    row++;
                    columnIndex = 0;
                }

                productItems.Add(productItem);
            }

            return productItems;
        }

        /// <summary>
        /// Each call creates a new ProductItemId, so generated items get fresh ids on every read.
        /// The modified date defaults to the business context's server time.
        /// </summary>
        public static ProductItem ProductToProductItem(Product product, Guid productPageId, int row, int column, DateTime? modifiedDate = null)
        {
            var productItem = new ProductItem()
            {
                ProductItemId = Guid.NewGuid(),
                ProductId = product.ProductId,
                ProductPageId = productPageId,
                Row = row,
                Column = column,

                xModifiedDate = modifiedDate == null
                      ? BusinessContext.Current.ServerDateTimeNow : modifiedDate.Value,
            };

            return productItem;
        }

        /// <summary>
        /// The cached keyboard item list is updated only when the API reports success and returns
        /// data. ListHelper.AddOrReplace receives both the sent item and the item the server
        /// returned.
        /// </summary>
        public async Task<Brimera.TechnicalServices.ApiResult<ProductItem>> SaveProductItemFromKeyboardsApiAsync(ProductItem productItem)
        {
            var result = await _ApiService.SaveProductItemApiAsync(productItem);
            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.ProductItemsFromKeyboards = ListHelper.AddOrReplace(configObject.ProductItemsFromKeyboards, productItem, result.Data);

                // Marks keyboard configuration data as changed.
                Helper.SetChanges(ETransferConfigDataFlag.Keyboards);
            }

            return result;
        }

        /// <summary>
        /// Only IsSuccess is checked here. The sent item is passed to ListHelper.AddOrReplace with
        /// null in place of a returned item.
        /// </summary>
        public async Task<Brimera.TechnicalServices.ApiResult<bool>> DeleteProductItemFromKeyboardsApiAsync(ProductItem productItem)
        {
            var result = await _ApiService.DeleteProductItemApiAsync(productItem);
            if (result.IsSuccess)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.ProductItemsFromKeyboards = ListHelper.AddOrReplace(configObject.ProductItemsFromKeyboards, productItem, null);

                Helper.SetChanges(ETransferConfigDataFlag.Keyboards);
            }

            return result;
        }

        /// <summary>
        /// Same flow as the keyboard save, but against the set item list.
        /// </summary>
        public async Task<Brimera.TechnicalServices.ApiResult<ProductItem>> SaveProductItemFromSetsApiAsync(ProductItem productItem)
        {
            var result = await _ApiService.SaveProductItemApiAsync(productItem);
            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.ProductItemsFromSets = ListHelper.AddOrReplace(configObject.ProductItemsFromSets, productItem, result.Data);

                Helper.SetChanges(ETransferConfigDataFlag.Keyboards);
            }

            return result;
        }

        /// <summary>
        /// Same flow as the keyboard delete, but against the set item list.
        /// </summary>
        public async Task<Brimera.TechnicalServices.ApiResult<bool>> DeleteProductItemFromSetsApiAsync(ProductItem productItem)
        {
            var result = await _ApiService.DeleteProductItemApiAsync(productItem);
            if (result.IsSuccess)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.ProductItemsFromSets = ListHelper.AddOrReplace(configObject.ProductItemsFromSets, productItem, null);

                Helper.SetChanges(ETransferConfigDataFlag.Keyboards);
            }

            return result;
        }
    }
}
