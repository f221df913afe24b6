/*
 * Builds, navigates and searches the product pages of the POS order screen, and turns page
 * contents into button models. RefreshPosOrderMenuAsync loads the translation blobs and then
 * rebuilds the pages. RefreshAutomaticProductPageModels makes one page per product category and
 * records its products in _AutomaticMenu, so ItemsOfPage lays those pages out as a grid instead of
 * reading stored product items. Touching a page builds its sub pages, picks one, and fills
 * ProductItemModels through RefreshProductItemModels; swipe and first-page navigation go through
 * the same touch handlers. Appearance settings override colors, sizes and borders, and while
 * PosAppearanceConfig is null no item models are built.
 */
using System.Diagnostics;
using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using Brimera.TechnicalServices;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.ViewModels;

public partial class PosOrderViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Refreshes the sales type and pricing, reloads the product and product page
    /// translation blobs, then rebuilds the product page models.
    /// </summary>
    private async Task RefreshPosOrderMenuAsync()
    {
        try
        {
            // The sales type is refreshed first because RefreshPricing reads CurrentSalesType
            // right after.
            RefreshCurrentSalesType();
            RefreshPricing(CurrentSalesType);
            // Both blob requests are started before either is awaited, so they run at the same
            // time and WhenAll waits for both.
            var productTranslationsTask = ViewModelService.BlobDataService.GetBlobDataApiAsync("ProductTranslations");
            var pageTranslationsTask    = ViewModelService.BlobDataService.GetBlobDataApiAsync("ProductPageTraductions");
            await Task.WhenAll(productTranslationsTask, pageTranslationsTask);
            // Awaiting a task that has already completed just returns its result again; a failed
            // request gives a null blob rather than an exception.
            BlobData productTranslationsBlob = (await productTranslationsTask).IsSuccess ? (await productTranslationsTask).Data : null;
            BlobData pageTranslationsBlob    = (await pageTranslationsTask).IsSuccess ? (await pageTranslationsTask).Data : null;
            // The factory ignores its code argument and hands back the blob just loaded, which may
            // be null when the request failed.
            ProductTranslationService.GetCachedStore(code => productTranslationsBlob);
            ProductPageTranslationService.GetCachedStore(code => pageTranslationsBlob);
            await RefreshProductPageAsync();
        }
        catch (Exception ex)
        {
            // Any failure in the steps above, including in RefreshProductPageAsync, is logged and
            // swallowed, so the lines after the catch still run.
            ViewModelService.Logger.LogError(ex, "[PosOrderMainViewModel.Loaded]");
        }
        // Runs on success and on failure alike, so the busy state is always cleared and the menu
        // counts as loaded even after an error.
        IsBusy = false;
        _HasLoadedMenuOnce = true;
    }

    /// <summary>
    /// Builds one page model per category returned by AutomaticProductMenu.Build, with product
    /// names translated by ExternalRef (or Name) and falling back to Name; a null product list
    /// counts as empty.
    /// </summary>
    private void RefreshAutomaticProductPageModels()
    {
        IReadOnlyList<AutomaticMenuCategory> categories = AutomaticProductMenu.Build(
            ViewModelService.ConfigDataStore.GetConfigObject().Products ?? Array.Empty<Product>(),
            product => ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name),
            null);
        // ItemsOfPage checks this map before the item service, so every category Id here makes its
        // page automatic; ToDictionary throws if two categories share an Id.
        _AutomaticMenu = categories.ToDictionary(category => category.Id, category => category.Products);

        // PageIndex is the category's position in the list, for example 0 for the first category
        // and 2 for the third.
        List<PosProductPageModel> productPageModels = categories.Select((category, index) => new ProductPage
        {
            ProductPageId = category.Id,
            Name = category.Name,
            PageIndex = index,
            IsVisible = true,
            PageType = CurrentPageType
        }).Select(page => new PosProductPageModel(page, ProductPageModelTouchCommand)).ToList();

        // Collection changes are posted to the UI thread, so this method returns before the pages
        // appear. ProductPageModels is added to here, not cleared.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            foreach (var productPageModel in productPageModels)
            {
                FillProductPageModel(productPageModel);
                ProductPageModels.Add(productPageModel);
            }
            if (ProductPageModels.Any())
            {
                // Touching the first page selects it and loads its items, so the screen opens on a
                // filled page.
                CurrentProductPageModel = ProductPageModels.First();
                ProductPageModelTouch(CurrentProductPageModel);
            }
        });
    }

    /// <summary>
    /// Order-panel grid width: the order appearance value, else the general appearance
    /// value, else 3.
    /// </summary>
    public int ProductColumns => PosAppearanceConfig?.Order?.ProductColumns
                              ?? PosAppearanceConfig?.General?.ProductColumns
                              ?? 3;

    /// <summary>
    /// Lays products out row by row: with 3 columns, index 4 gives row 1, column 1, and index 6
    /// gives row 2, column 0.
    /// </summary>
    private IEnumerable<ProductItem> AutomaticProductItems(Guid productPageId, IReadOnlyList<Product> products)
    {
        // Keeps the divisor at 1 or more, so a configured value of 0 or less cannot cause division
        // by zero.
        int columns = Math.Max(ProductColumns, 1);
        return products.Select((product, index) => new ProductItem
        {
            ProductId = product.ProductId,
            ProductPageId = productPageId,
            Row = index / columns,
            Column = index % columns
        });
    }

    /// <summary>
    /// Copies the order appearance settings onto a page button. Only settings that are present
    /// overwrite the model's values, and back and text colors fall back to the page's own colors.
    /// With no appearance config the model is left as built. Order, ProductPageButton and its
    /// Border and Text parts are read without null checks, so they must be present.
    /// </summary>
    private void FillProductPageModel(PosProductPageModel productPageModel)
    {
        if (PosAppearanceConfig == null)
        {
            return;
        }

        if (PosAppearanceConfig.Order.ProductColumns.HasValue )
        {
            productPageModel.ProductColumns = PosAppearanceConfig.Order.ProductColumns.Value;
        }

        if (PosAppearanceConfig.Order.ProductPageButton.Border.Height.HasValue)
        {
            productPageModel.Height = PosAppearanceConfig.Order.ProductPageButton.Border.Height.Value;
        }

        if (PosAppearanceConfig.Order.ProductPageButton.Border.Width.HasValue)
        {
            productPageModel.Width = PosAppearanceConfig.Order.ProductPageButton.Border.Width.Value;
        }

        // The name is looked up by the page Id as text, with the stored page name as fallback; on
        // automatic pages this can replace the category name.
        productPageModel.Name = ProductPageTranslationService.GetTranslatedName(productPageModel.ProductPage.ProductPageId.ToString(),
                                                                                productPageModel.ProductPage.Name);

        if (!string.IsNullOrEmpty(PosAppearanceConfig.Order.ProductPageButton.Border.Margin))
        {
            productPageModel.Margin = PosAppearanceConfig.Order.ProductPageButton.Border.Margin;
        }
        if (!string.IsNullOrEmpty(PosAppearanceConfig.Order.ProductPageButton.Border.CornerRadius))
        {
            productPageModel.BorderCornerRadius = PosAppearanceConfig.Order.ProductPageButton.Border.CornerRadius;
        }

        if (PosAppearanceConfig.Order.ProductPageButton.Border.BorderWidth.HasValue)
        {
            productPageModel.BorderWidth = PosAppearanceConfig.Order.ProductPageButton.Border.BorderWidth.GetValueOrDefault();
        }
        if (!string.IsNullOrEmpty(PosAppearanceConfig.Order.ProductPageButton.Border.BorderColor))
        {
            productPageModel.BorderColor = PosAppearanceConfig.Order.ProductPageButton.Border.BorderColor;
        }
        // The selected border color is set from the general palette every time, with no check.
        productPageModel.SelectedBorderColor = PosAppearanceConfig.General.Palette.Primary;

        if (!string.IsNullOrEmpty(PosAppearanceConfig.Order.ProductPageButton.Border.BackColor))
        {
            productPageModel.BackColor = PosAppearanceConfig.Order.ProductPageButton.Border.BackColor;
        }
        else
        {
            productPageModel.BackColor = productPageModel.ProductPage.BackColor;
        }

        if(!string.IsNullOrEmpty(PosAppearanceConfig.Order.ProductPageButton.Text.ForeColor))
        {
            productPageModel.TextColor = PosAppearanceConfig.Order.ProductPageButton.Text.ForeColor;
        }
        else
        {
            productPageModel.TextColor = productPageModel.ProductPage.ForeColor;
        }

        if (PosAppearanceConfig.Order.ProductPageButton.Text.FontSize.HasValue)
        {
            productPageModel.FontSize = PosAppearanceConfig.Order.ProductPageButton.Text.FontSize.GetValueOrDefault(18);
        }
        if (PosAppearanceConfig.Order.ProductPageButton.Text.FontAttributes.HasValue)
        {
            productPageModel.FontAttributes = PosAppearanceConfig.Order.ProductPageButton.Text.FontAttributes.GetValueOrDefault();
        }

        // Image and text configs are assigned even when they are null.
        productPageModel.ImageConfig = PosAppearanceConfig.Order.ProductPageButton.Image;
        productPageModel.TextConfig = PosAppearanceConfig.Order.ProductPageButton.Text;
    }

    /// <summary>
    /// Caches the renamed keyboard name. It is recomputed only when the config object compares
    /// different (by !=) from the last one seen, or when CurrentPageType changes. A change in the
    /// product page options alone does not cause a recompute.
    /// </summary>
    public string RenamedKeyboardName
    {
        get
        {
            KeyboardNameConfig keyboardConfig = ViewModelService.ConfigDataStore.GetKeyboardNameManager().Config;
            if (keyboardConfig != _RenamedKeyboardConfig || CurrentPageType != _RenamedKeyboardType)
            {
                _RenamedKeyboardName = keyboardConfig.GetRenamedName(CurrentPageType, ViewModelService.ConfigDataStore.GetProductPageOptions());
                _RenamedKeyboardConfig = keyboardConfig;
                _RenamedKeyboardType = CurrentPageType;
            }
            return _RenamedKeyboardName;
        }
    }

    /// <summary>
    /// Clears the item buttons, makes the touched page current, rebuilds its sub pages and shows
    /// the items of the chosen sub page, or of the page itself when it has none. A null page leaves
    /// no sub pages and no items.
    /// </summary>
    [RelayCommand]
    private void ProductPageModelTouch(PosProductPageModel productPageModel)
    {
        ProductItemModels.Clear();
        CurrentProductPageModel = productPageModel;

        var subProductPageModels = productPageModel == null
            ? new List<PosProductPageModel>()
            : BuildSubProductPageModels(productPageModel);
        // Runs before the sub page list is replaced, so it compares against the previous sub page.
        // If the new list holds a page with the same Id, that sub page stays selected instead of
        // jumping to the first.
        var selectedSubProduct = subProductPageModels.FirstOrDefault(it => it.ProductPage.ProductPageId == CurrentSubProductPageModel?.ProductPage.ProductPageId);
        SubProductPageModels = subProductPageModels;
        CurrentSubProductPageModel = subProductPageModels.Count > 0
            ? selectedSubProduct ?? subProductPageModels[0]
            : null;

        // Items come from the selected sub page when there is one, and only otherwise from the
        // touched page.
        var displayedProductProductPageModel = CurrentSubProductPageModel;
        if (displayedProductProductPageModel != null)
        {
            RefreshProductItemModels(displayedProductProductPageModel);
        }
        else if (productPageModel != null)
        {
            RefreshProductItemModels(productPageModel);
        }
    }

    /// <summary>
    /// Shows the first page and its first sub page. Skipped when that page and sub page
    /// are already the current ones.
    /// </summary>
    private void ShowFirstProductPage()
    {
        // Does nothing when there are no pages.
        PosProductPageModel first = ProductPageModels.FirstOrDefault();
        if (first == null)
            return;
        // Already showing the first page counts as done when it has no sub pages or its first sub
        // page is the selected instance.
        if (first == CurrentProductPageModel
         && (SubProductPageModels.Count == 0 || ReferenceEquals(CurrentSubProductPageModel, SubProductPageModels[0])))
            return;
        // Clearing the sub page first stops ProductPageModelTouch from keeping a matching previous
        // sub page, so sub page 0 is chosen.
        CurrentSubProductPageModel = null;
        ProductPageModelTouch(first);
    }

    /// <summary>
    /// Swipe navigation: steps through the sub pages of the current page, then on to the
    /// neighbouring page, with wrap-around.
    /// </summary>
    /// <param name="step">+1 = next page, -1 = previous page.</param>
    public void SwipeProductPage(int step)
    {
        // Works on a snapshot, so the touch calls below can replace SubProductPageModels without
        // disturbing this list.
        List<PosProductPageModel> siblings = SubProductPageModels.ToList();
        if (CurrentSubProductPageModel is PosProductPageModel current)
        {
            // While the target index stays inside the sibling list, the swipe only moves between
            // sub pages of the current page.
            int index = siblings.IndexOf(current) + step;
            if (index >= 0 && index < siblings.Count)
            {
                SubProductPageModelTouch(siblings[index]);
                return;
            }
        }
        if (ProductPageModels.Count == 0)
            return;
        // With no current page, the start index is 0. Wrap-around example: 4 pages, at index 0,
        // step -1 gives (0 - 1 + 4) % 4 = 3, the last page.
        int composite = CurrentProductPageModel == null ? 0 : ProductPageModels.IndexOf(CurrentProductPageModel);
        ProductPageModelTouch(ProductPageModels[(composite + step + ProductPageModels.Count) % ProductPageModels.Count]);
        // A backward swipe lands on the last sub page of the previous page, so going back retraces
        // the forward order.
        if (step < 0 && SubProductPageModels.Count > 0)
            SubProductPageModelTouch(SubProductPageModels[^1]);
    }

    [RelayCommand]
    private void SubProductPageModelTouch(PosProductPageModel subProductPageModel)
    {
        // The list is cleared before it is refilled, because RefreshProductItemModels only adds.
        ProductItemModels.Clear();
        CurrentSubProductPageModel = subProductPageModel;
        RefreshProductItemModels(subProductPageModel);
    }

    /// <summary>
    /// Only pages flagged ContainsP2 have sub pages. Their Ids come from the page's own items, Ids
    /// with no stored page are skipped, and each sub page gets the shared styling and the sub page
    /// touch command.
    /// </summary>
    private List<PosProductPageModel> BuildSubProductPageModels(PosProductPageModel productPageModel)
    {
        var subProductPageModels = new List<PosProductPageModel>();
        if (!productPageModel.ProductPage.ContainsP2)
        {
            return subProductPageModels;
        }

        foreach (var subPageId in ProductPage.GetSubPageIds(ViewModelService.ProductItemService.GetProductItems(productPageModel.ProductPage)))
        {
            var subPage = ViewModelService.ProductPageService.GetProductPage(subPageId);
            if (subPage == null)
            {
                continue;
            }

            var subPageModel = new PosProductPageModel(subPage, SubProductPageModelTouchCommand);
            FillProductPageModel(subPageModel);
            subProductPageModels.Add(subPageModel);
        }
        return subProductPageModels;
    }

    /// <summary>
    /// Adds a button for each item of the page. Product items become priced buttons, and items
    /// linking to another page become buttons labelled with that page's name. Items that are
    /// neither are skipped. Nothing is cleared here, so callers clear ProductItemModels first.
    /// </summary>
    private void RefreshProductItemModels(PosProductPageModel productPageModel)
    {
        if (PosAppearanceConfig == null)
        {
            return;
        }

        foreach (var productItem in ItemsOfPage(productPageModel, false))
        {
            if (productItem.ProductId.HasValue)
            {
                PosProductItemModel model = CreateProductItemModel(productItem, productPageModel);
                // A null model means the product is missing or inactive, so it gets no button.
                if (model != null) ProductItemModels.Add(model);
            }
            else if (productItem.LinkedProductPageId.HasValue)
            {
                var linkedPage = ViewModelService.ProductPageService.GetProductPage(productItem.LinkedProductPageId.Value);
                if (linkedPage != null)
                {
                    // Link buttons have no price and an empty price text.
                    var pImModel = new PosProductItemModel(productItem, productPageModel, this.CurrentPriceType.Id, productItem.Row, productItem.Column, linkedPage.Name, null, "", null, ProductItemModelTouchCommand);
                    // A null product makes the colors and image fall back to the current page's
                    // settings.
                    FillProductItemModel(pImModel, productPageModel, null, PosAppearanceConfig.Order);
                    ProductItemModels.Add(pImModel);
                }
            }
        }

        // The stock refresh is not awaited, so items are shown before the stock state is updated.
        FireAndForget.Forget(RefreshStockProperties(true), "RefreshProductItemModels");

        WarmUpAddPath();
    }

    /// <summary>
    /// Runs the add path once in the background for the first product shown, so the
    /// first real tap hits a warm path. Runs once per process.
    /// </summary>
    private void WarmUpAddPath()
    {
        // Skips the warm-up when it has already run, when there is no sales order or appearance
        // config, or when no shown item has a product.
        if (S_IsAddPathWarm
            || PosContext?.OpSalesOrder?.SalesOrder is not SalesOrder salesOrder
            || PosAppearanceConfig is not { } appearance
            || ProductItemModels.FirstOrDefault(m => m.ProductItem?.ProductId != null)?.ProductItem?.ProductId is not Guid warmProductId)
            return;
        // The flag is set before the background task starts, and a failed warm-up leaves it set,
        // so the warm-up is not tried again.
        S_IsAddPathWarm = true;
        // The price type is read here, so the background task does not read CurrentPriceType later
        // on another thread.
        int priceType = CurrentPriceType.Id;
        Task.Run(async () =>
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                Product product = ViewModelService.ProductService.GetProduct(warmProductId);
                if (product == null) return;
                // The add is replayed on a copy of the sales order on a worker thread.
                await PrewarmCriticalPath(salesOrder, product.ProductId, priceType, appearance);
                ViewModelService.Logger.LogInformation($"[PosOrderViewModel.WarmUpAddPath] {sw.ElapsedMilliseconds}ms (unsold product {warmProductId})");
            }
            catch (Exception ex)
            {
                // A failure is logged as a warning and not rethrown, so the warm-up never affects
                // the screen.
                ViewModelService.Logger.LogWarning(ex, "[PosOrderViewModel.WarmUpAddPath]");
            }
        });
    }

    /// <summary>
    /// Searches products by name, translated name or external reference. It walks every page with
    /// its sub pages first, and then, for a non-empty term, active products that appear on no page.
    /// It stops at ProductSearchLimit results and returns an empty list when there is no appearance
    /// config.
    /// </summary>
    public IReadOnlyList<PosProductItemModel> SearchProductItemModels(string searchText)
    {
        if (PosAppearanceConfig == null)
        {
            return Array.Empty<PosProductItemModel>();
        }

        // A null search counts as empty. An empty term lists every active product placed on a
        // page, up to the limit, and skips the second pass.
        string term = (searchText ?? string.Empty).Trim();
        // Case and diacritics are ignored, so with the current culture "cafe" matches "Café".
        const CompareOptions options = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace;
        static bool Match(Product product, string term)
        {
            CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
            return compare.IndexOf(product.Name ?? string.Empty, term, options) >= 0
                || compare.IndexOf(ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name),
                                   term,
                                   options) >= 0
                || compare.IndexOf(product.ExternalRef ?? string.Empty, term, options) >= 0;
        }
        List<PosProductItemModel> results = new();
        HashSet<Guid> includedProductIds = new();
        // A snapshot, so changes made to the page collection during the search do not break the
        // loop.
        foreach (PosProductPageModel pageModel in ProductPageModels.ToList())
        {
            foreach (ProductItem productItem in ItemsOfPage(pageModel, true))
            {
                // Each product is used once, even if it sits on several pages. Its Id is recorded
                // before the active and match checks, so the second pass does not look at it
                // again.
                if (productItem.ProductId is Guid productId && !includedProductIds.Add(productId))
                    continue;
                // Items without a product, such as page links, give a null product and are skipped
                // by the next check.
                Product product = productItem.ProductId is not Guid pid
                    ? null
                    : ViewModelService.ProductService.GetProduct(pid);
                if (product?.IsActive != true)
                    continue;
                if (term.Length > 0 && !Match(product, term))
                    continue;

                PosProductItemModel itemModel = CreateProductItemModel(productItem, pageModel);
                if (itemModel != null)
                    results.Add(itemModel);

                if (results.Count >= ProductSearchLimit)
                    return results;
            }
        }

        // Active products found on no page, grouped by category.
        if (term.Length > 0)
        {
            // Groups the extra results by category name, with null mapped to the empty string.
            // Each group gets one blank page named after its category, which is reused for every
            // product in that group.
            Dictionary<string, PosProductPageModel> fallbackPages = new();
            foreach (Product product in ViewModelService.ProductService.GetProducts(new ProductFilters { IsActive = true }))
            {
                if (includedProductIds.Contains(product.ProductId) || !Match(product, term))
                    continue;
                string category = product.ProductCategoryName ?? string.Empty;
                if (!fallbackPages.TryGetValue(category, out var fallbackPage))
                    fallbackPages[category] = fallbackPage = new PosProductPageModel(new ProductPage(), ProductPageModelTouchCommand) { Name = category };
                // A bare item has no row or column, since it has no place on any page.
                PosProductItemModel itemModel = CreateProductItemModel(new ProductItem { ProductId = product.ProductId }, fallbackPage);
                if (itemModel != null)
                    results.Add(itemModel);
                if (results.Count >= ProductSearchLimit)
                    return results;
            }
        }

        return results;
    }

    /// <summary>
    /// Automatic pages get a grid built from their products. Other pages read their stored items,
    /// with their sub pages' items appended when withSubPages is true.
    /// </summary>
    private IEnumerable<ProductItem> ItemsOfPage(PosProductPageModel productPageModel, bool withSubPages)
    {
        ProductPage page = productPageModel.ProductPage;
        return _AutomaticMenu.TryGetValue(page.ProductPageId, out IReadOnlyList<Product> products)
            ? AutomaticProductItems(page.ProductPageId, products)
            : withSubPages
                ? ProductItemsWithSubPages(page)
                : ViewModelService.ProductItemService.GetProductItems(page);
    }

    /// <summary>
    /// Returns the page's own items, followed by the items of every sub page that exists. Sub page
    /// Ids with no stored page are dropped by OfType.
    /// </summary>
    private IEnumerable<ProductItem> ProductItemsWithSubPages(ProductPage page)
    {
        IEnumerable<ProductItem> currentItems = ViewModelService.ProductItemService.GetProductItems(page);
        if (!page.ContainsP2)
        {
            return currentItems;
        }

        var subPageIds = ProductPage.GetSubPageIds(currentItems);
        var subPages = subPageIds.Select(id => ViewModelService.ProductPageService.GetProductPage(id))
                                 .OfType<ProductPage>();

        return currentItems.Concat(subPages.SelectMany(sub => ViewModelService.ProductItemService.GetProductItems(sub)));
    }

    /// <summary>
    /// Returns null when there is no appearance config, the item has no product, or the product is
    /// missing or inactive. Otherwise it builds a button with the product's translated name and its
    /// price for the current price type, formatted by SystemConfig.
    /// </summary>
    private PosProductItemModel CreateProductItemModel(ProductItem productItem,
                                                       PosProductPageModel productPageModel)
    {
        if (PosAppearanceConfig == null || productItem.ProductId == null)
        {
            return null;
        }

        Product product = ViewModelService.ProductService.GetProduct(productItem.ProductId.Value);
        if (product == null || product.IsActive != true)
        {
            return null;
        }

        decimal unitPrice = product.GetUnitPrice(CurrentPriceType.Id);
        string translatedName = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name);
        PosProductItemModel productItemModel = new PosProductItemModel(productItem,
                                                                       productPageModel,
                                                                       CurrentPriceType.Id,
                                                                       productItem.Row,
                                                                       productItem.Column,
                                                                       translatedName,
                                                                       unitPrice,
                                                                       SystemConfig.FormatAmount(unitPrice),
                                                                       null,
                                                                       ProductItemModelTouchCommand);
        // Availability is set before the styling, on the model built with the current product
        // data.
        UpdateProductAvailability(productItemModel, product);
        FillProductItemModel(productItemModel, productPageModel, product, PosAppearanceConfig.Order);

        if (!string.IsNullOrEmpty(PosAppearanceConfig.Order.ProductItemButton.Border.CornerRadius))
        {
            productItemModel.BorderCornerRadius = PosAppearanceConfig.Order.ProductItemButton.Border.CornerRadius;
        }

        return productItemModel;
    }

#pragma warning disable MVVMTK0045
    /// <summary>
    /// Styles an item button. Back and text colors come from the config first, then from the
    /// product, then from the page; the page applies to link buttons, which have no product.
    /// Optional sizes and borders overwrite the model only when they are set.
    /// </summary>
    private void FillProductItemModel(PosProductItemModel pim,
                                      PosProductPageModel productPageModel,
                                      Product product,
                                      PosOrderConfig PosOrderConfig)
    {
        if (!string.IsNullOrEmpty(PosOrderConfig.ProductItemButton.Border.BackColor))
        {
            pim.BackColor = PosOrderConfig.ProductItemButton.Border.BackColor;
        }
        else if(product != null)
        {
            pim.BackColor = product.BackColor;
        }
        else
        {
            pim.BackColor = productPageModel.ProductPage.BackColor;
        }

        if(!string.IsNullOrEmpty(PosOrderConfig.ProductItemButton.Text.ForeColor))
        {
            pim.TextColor = PosOrderConfig.ProductItemButton.Text.ForeColor;
        }
        else if (product != null)
        {
            pim.TextColor = product.ForeColor;
        }
        else
        {
            pim.TextColor = productPageModel.ProductPage.ForeColor;
        }

        // The same configured font size is used for both the product name and the price.
        if (PosOrderConfig.ProductItemButton.Text.FontSize.HasValue)
        {
            pim.ProductFontSize = PosOrderConfig.ProductItemButton.Text.FontSize.Value;
        }
        if (PosOrderConfig.ProductItemButton.Text.FontSize.HasValue)
        {
            pim.PriceFontSize = PosOrderConfig.ProductItemButton.Text.FontSize.Value;
        }

        if (!string.IsNullOrEmpty(PosOrderConfig.ProductItemButton.Border.Margin))
        {
            pim.Margin = PosOrderConfig.ProductItemButton.Border.Margin;
        }

        if (!string.IsNullOrEmpty(PosOrderConfig.ProductItemButton.Border.CornerRadius))
        {
            pim.BorderCornerRadius = PosOrderConfig.ProductItemButton.Border.CornerRadius;
        }

        // A product button uses the product's image, and a link button uses the page's image
        // source.
        if (product != null)
        {
            pim.ProductImageName = Product.GetImageName(product);
        }
        else
        {
            pim.ProductImageName = productPageModel.ProductPage.ImageSource;
        }
        // The border color is copied only when a border width is configured, even if a color is
        // set.
        if (PosOrderConfig.ProductItemButton.Border.BorderWidth.HasValue)
        {
            pim.BorderWidth = PosOrderConfig.ProductItemButton.Border.BorderWidth.Value;
            pim.BorderColor = PosOrderConfig.ProductItemButton.Border.BorderColor;
        }

        if (PosOrderConfig.ProductItemButton.Border.Height.HasValue)
        {
            pim.HeightWithLabelAndImage = PosOrderConfig.ProductItemButton.Border.Height.Value;
        }

        if (PosOrderConfig.ProductItemButton.Image.Height.HasValue)
        {
            pim.ImageHeight = PosOrderConfig.ProductItemButton.Image.Height.Value;
        }

        pim.ImageConfig = PosOrderConfig.ProductItemButton.Image;
        pim.TextConfig = PosOrderConfig.ProductItemButton.Text;
        pim.PriceTextConfig = PosOrderConfig.PriceText;
        pim.UnavailableTextConfig = PosOrderConfig.UnavailableProductText;
        pim.UnavailableBorderConfig = PosOrderConfig.UnavailableProductItem.Border;
        // The unavailable message uses Text, then TextFR, then an empty string.
        pim.UnavailableMessage = PosOrderConfig.UnavailableProductText.Text
                              ?? PosOrderConfig.UnavailableProductText.TextFR
                              ?? string.Empty;
    }
#pragma warning restore MVVMTK0045
    /// <summary>
    /// Passes a French and an English title to Tr.
    /// </summary>
    private static string ChangePriceTitle => Tr("CHANGER PRIX", "CHANGE PRICE");
}
