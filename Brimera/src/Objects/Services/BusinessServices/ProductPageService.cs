/*
 * Looks up product pages in the shared configuration object, which keeps keyboard pages and set
 * pages in separate lists. It also resolves the side-dish and composition pages tied to a product,
 * and steps through a fixed ring of standard page types. Save and delete go to the API service
 * first. On success, the page is placed in the set list or the keyboard list according to its page
 * type, and the matching transfer flag is set.
 */
using System.Security.Claims;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects;
using System.Linq;
using Brimera.TechnicalServices;
using Brimera.Common;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices
{
    public class ProductPageService
    {
        /// <summary>
        /// Source of the shared configuration object whose page lists are read and replaced here.
        /// </summary>
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly IMemoryCache _MemoryCache;
        private readonly ProductPageApiService _ApiService;
        /// <summary>
        /// Supplies the product set page links used to find a product's composition page.
        /// </summary>
        private readonly ProductService _ProductService;

        public ProductPageService(
            ConfigDataStore configDataStore,
            IMemoryCache memoryCache,
            ProductPageApiService apiService,
            ProductService productService)
        {
            _ConfigDataStore = configDataStore;
            _MemoryCache = memoryCache;

            _ApiService = apiService;
            _ProductService = productService;
        }

        /// <summary>
        /// Returns a new list copied from the keyboard page list.
        /// </summary>
        public List<ProductPage> GetProductPages(string? deviceType = null)
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            var x = configObject.ProductPagesFromKeyboards.AsQueryable();

            return x.ToList();
        }

        /// <summary>
        /// Searches only keyboard pages. It returns null when no page has the id.
        /// </summary>
        public ProductPage? GetProductPage(Guid linkedProductPageId)
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            var productPage = configObject.ProductPagesFromKeyboards.FirstOrDefault(p => p.ProductPageId == linkedProductPageId);

            return productPage;
        }

        /// <summary>
        /// Searches only set pages. A null set page list gives null instead of throwing.
        /// </summary>
        public ProductPage? GetSetProductPage(Guid productPageId)
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            var items = configObject.ProductPagesFromSets;
            if (items == null)
                return null;

            var productPage = items.FirstOrDefault(p => p.ProductPageId == productPageId);

            return productPage;
        }

        /// <summary>
        /// Each call builds a new list from the set pages. The callers below call this several
        /// times per lookup.
        /// </summary>
        public List<ProductPage> GetSideDishProductPages()
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            return configObject.ProductPagesFromSets.Where(it => it.IsSideDishPageType).ToList();
        }

        public List<ProductPage> GetProductModifierProductPages()
        {
            var configObject = _ConfigDataStore.GetConfigObject();
            return configObject.ProductPagesFromSets.Where(it => it.IsModifierProductPageType).ToList();
        }

        /// <summary>
        /// The target list is chosen by the page type the server returned. The five Set* types go
        /// to the set page list and flag Sets. Every other type goes to the keyboard page list and
        /// flags Keyboards.
        /// </summary>
        public async Task<Brimera.TechnicalServices.ApiResult<ProductPage>> SaveProductPageApiAsync(ProductPage productPage)
        {
            var result = await _ApiService.SaveProductPageApiAsync(productPage);
            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                if (result.Data.PageType == EProductPageType.SetMain
                    || result.Data.PageType == EProductPageType.SetSub
                    || result.Data.PageType == EProductPageType.SetCompo
                    || result.Data.PageType == EProductPageType.SetSideDish
                    || result.Data.PageType == EProductPageType.SetProductModifier
                    )
                {
                    configObject.ProductPagesFromSets = ListHelper.AddOrReplace(configObject.ProductPagesFromSets, productPage, result.Data);

                    Helper.SetChanges(ETransferConfigDataFlag.Sets);
                }
                else
                {
                    configObject.ProductPagesFromKeyboards = ListHelper.AddOrReplace(configObject.ProductPagesFromKeyboards, productPage, result.Data);

                    Helper.SetChanges(ETransferConfigDataFlag.Keyboards);
                }
            }

            return result;
        }

        /// <summary>
        /// A delete returns only a bool, so the list is chosen by the page type of the argument
        /// instead.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductPageApiAsync(ProductPage productPage)
        {
            var result = await _ApiService.DeleteProductPageApiAsync(productPage);
            if (result.IsSuccess)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                if (productPage.PageType == EProductPageType.SetMain
                    || productPage.PageType == EProductPageType.SetSub
                    || productPage.PageType == EProductPageType.SetCompo
                    || productPage.PageType == EProductPageType.SetSideDish
                    || productPage.PageType == EProductPageType.SetProductModifier
                    )
                {
                    configObject.ProductPagesFromSets = ListHelper.AddOrReplace(configObject.ProductPagesFromSets, productPage, null);

                    Helper.SetChanges(ETransferConfigDataFlag.Sets);
                }
                else
                {
                    configObject.ProductPagesFromKeyboards = ListHelper.AddOrReplace(configObject.ProductPagesFromKeyboards, productPage, null);

                    Helper.SetChanges(ETransferConfigDataFlag.Keyboards);
                }
            }

            return result;
        }

        /// <summary>
        /// A product with no side dish page name gets the default side dish page. Otherwise the
        /// page is looked up by that name.
        /// </summary>
        public ProductPage? GetExtraProductPage(Product product)
        {
            var extraProductPageName = product.SideDishProductPageName;

            if (string.IsNullOrEmpty(extraProductPageName))
            {
                return GetSideDishProductPage();
            }
            else
                return GetExtraProductPage(extraProductPageName);
        }

        /// <summary>
        /// Returns the side-dish page whose Name matches exactly. If none matches, it returns the
        /// first side-dish page. It returns null only when there are no side-dish pages at all.
        /// </summary>
        public ProductPage? GetExtraProductPage(string extraProductPageName)
        {
            ProductPage? pp = null;

            if (GetSideDishProductPages().Count > 0)
            {
                foreach (var p in GetSideDishProductPages())
                {
                    if (p.Name == extraProductPageName)
                    {
                        pp = p;
                        break;
                    }
                }

                if (pp == null)
                    pp = this.GetSideDishProductPages().First();
            }

            return pp;
        }

        /// <summary>
        /// Prefers the side-dish page with PageIndex 1. If none has that index, it takes the first
        /// side-dish page. With no side-dish pages it returns null.
        /// </summary>
        private ProductPage? GetSideDishProductPage()
        {
            ProductPage? pp = null;

            if (GetSideDishProductPages().Count > 0)
            {
                foreach (var p in GetSideDishProductPages())
                {
                    if (p.PageIndex == 1)
                    {
                        pp = p;
                        break;
                    }
                }

                if (pp == null)
                    pp = this.GetSideDishProductPages().First();

            }

            return pp;
        }

        /// <summary>
        /// Uses only the first set page linked to the product and resolves it among set pages, then keyboard pages.
        /// It returns null when there is no link or the page is not found.
        /// </summary>
        public ProductPage? GetCompoProductPage(Product product)
        {
            ProductPage? pp = null;

            // A product is linked to a set page when the link's ProductSetId equals the product's
            // ProductId.
            var productSetPages = _ProductService.GetProductSetPages().Where(it => it.ProductSetId == product.ProductId).ToList();
            if (productSetPages.Any())
            {
                foreach (var p in productSetPages)
                {
                    // The set page list is searched first. The keyboard page list is searched only
                    // when the id is not found there.
                    pp = this.GetSetProductPage(p.ProductPageId) ?? this.GetProductPage(p.ProductPageId);
                    break;
                }
            }

            return pp;
        }

        public ProductSetPage? GetCompoProductSetPage(Product product)
        {
            var productSetPage = (ProductSetPage?)null;

            return productSetPage;
        }

        /// <summary>
        /// Steps forward through a ring of 21 types: StandardDefault, StandardMain1..6,
        /// StandardAdditional1..6, StandardTools1..7, then StandardFunctions1. For example,
        /// StandardMain6 gives StandardAdditional1 and StandardTools7 gives StandardFunctions1.
        /// StandardFunctions1 and any non-standard type fall through to StandardDefault.
        /// </summary>
        public EProductPageType GetNextStandardProductPage(EProductPageType productPageType)
        {
            if (productPageType == EProductPageType.StandardDefault)
                return EProductPageType.StandardMain1;
            else if (productPageType == EProductPageType.StandardMain1)
                return EProductPageType.StandardMain2;
            else if (productPageType == EProductPageType.StandardMain2)
                return EProductPageType.StandardMain3;
            else if (productPageType == EProductPageType.StandardMain3)
                return EProductPageType.StandardMain4;
            else if (productPageType == EProductPageType.StandardMain4)
                return EProductPageType.StandardMain5;
            else if (productPageType == EProductPageType.StandardMain5)
                return EProductPageType.StandardMain6;
            else if (productPageType == EProductPageType.StandardMain6)
                return EProductPageType.StandardAdditional1;
            else if (productPageType == EProductPageType.StandardAdditional1)
                return EProductPageType.StandardAdditional2;
            else if (productPageType == EProductPageType.StandardAdditional2)
                return EProductPageType.StandardAdditional3;
            else if (productPageType == EProductPageType.StandardAdditional3)
                return EProductPageType.StandardAdditional4;
            else if (productPageType == EProductPageType.StandardAdditional4)
                return EProductPageType.StandardAdditional5;
            else if (productPageType == EProductPageType.StandardAdditional5)
                return EProductPageType.StandardAdditional6;
            else if (productPageType == EProductPageType.StandardAdditional6)
                return EProductPageType.StandardTools1;
            else if (productPageType == EProductPageType.StandardTools1)
                return EProductPageType.StandardTools2;
            else if (productPageType == EProductPageType.StandardTools2)
                return EProductPageType.StandardTools3;
            else if (productPageType == EProductPageType.StandardTools3)
                return EProductPageType.StandardTools4;
            else if (productPageType == EProductPageType.StandardTools4)
                return EProductPageType.StandardTools5;
            else if (productPageType == EProductPageType.StandardTools5)
                return EProductPageType.StandardTools6;
            else if (productPageType == EProductPageType.StandardTools6)
                return EProductPageType.StandardTools7;
            else if (productPageType == EProductPageType.StandardTools7)
                return EProductPageType.StandardFunctions1;
            else
                return EProductPageType.StandardDefault;
        }

        /// <summary>
        /// The inverse of GetNextStandardProductPage. StandardDefault wraps back to
        /// StandardFunctions1, and StandardAdditional1 gives StandardMain6. Any type outside the
        /// ring returns StandardDefault.
        /// </summary>
        public EProductPageType GetPreviousStandardProductPage(EProductPageType productPageType)
        {
            if (productPageType == EProductPageType.StandardDefault)
                return EProductPageType.StandardFunctions1;
            else if (productPageType == EProductPageType.StandardMain1)
                return EProductPageType.StandardDefault;
            else if (productPageType == EProductPageType.StandardMain2)
                return EProductPageType.StandardMain1;
            else if (productPageType == EProductPageType.StandardMain3)
                return EProductPageType.StandardMain2;
            else if (productPageType == EProductPageType.StandardMain4)
                return EProductPageType.StandardMain3;
            else if (productPageType == EProductPageType.StandardMain5)
                return EProductPageType.StandardMain4;
            else if (productPageType == EProductPageType.StandardMain6)
                return EProductPageType.StandardMain5;
            else if (productPageType == EProductPageType.StandardAdditional1)
                return EProductPageType.StandardMain6;
            else if (productPageType == EProductPageType.StandardAdditional2)
                return EProductPageType.StandardAdditional1;
            else if (productPageType == EProductPageType.StandardAdditional3)
                return EProductPageType.StandardAdditional2;
            else if (productPageType == EProductPageType.StandardAdditional4)
                return EProductPageType.StandardAdditional3;
            else if (productPageType == EProductPageType.StandardAdditional5)
                return EProductPageType.StandardAdditional4;
            else if (productPageType == EProductPageType.StandardAdditional6)
                return EProductPageType.StandardAdditional5;
            else if (productPageType == EProductPageType.StandardTools1)
                return EProductPageType.StandardAdditional6;
            else if (productPageType == EProductPageType.StandardTools2)
                return EProductPageType.StandardTools1;
            else if (productPageType == EProductPageType.StandardTools3)
                return EProductPageType.StandardTools2;
            else if (productPageType == EProductPageType.StandardTools4)
                return EProductPageType.StandardTools3;
            else if (productPageType == EProductPageType.StandardTools5)
                return EProductPageType.StandardTools4;
            else if (productPageType == EProductPageType.StandardTools6)
                return EProductPageType.StandardTools5;
            else if (productPageType == EProductPageType.StandardTools7)
                return EProductPageType.StandardTools6;
            else if (productPageType == EProductPageType.StandardFunctions1)
                return EProductPageType.StandardTools7;
            else
                return EProductPageType.StandardDefault;
        }
    }
}
