/*
 * Creates a product, either fresh or copied from an existing one, through a sequence of dialogs: a
 * name prompt checked against existing product lines, then a price prompt, then a create call.
 * Copying gives the product a new id and clears its identifying codes and status. When a fresh
 * product's name is already taken, the existing product is opened instead and reactivated if the
 * user agrees; for a copy, a warning is shown and the name is asked again. Failures show an error
 * and return null, cancels return null, and a successful create or reactivation marks products as
 * changed.
 */
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using ProductsText = Brimera.CarreWebComponents.BackOffice.Products.Resources.ProductsText;

namespace Brimera.CarreWebComponents.BackOffice.Products;

public sealed class ProductCreation
{
    private ProductApiService productApiService;
    private IDialogService dialogService;
    private ISnackbar snackbar;
    private BackOfficeChanges changes;
    private IStringLocalizer<ProductsText> localizer;

    public ProductCreation(ProductApiService productApiService, IDialogService dialogService,
        ISnackbar snackbar, BackOfficeChanges changes, IStringLocalizer<ProductsText> localizer)
    {
        this.productApiService = productApiService;
        this.dialogService = dialogService;
        this.snackbar = snackbar;
        this.changes = changes;
        this.localizer = localizer;
    }

    /// <summary>
    /// copyOf selects the source product; priceType and isSetPrice pick which price field the
    /// entered amount fills.
    /// </summary>
    public async Task<Product?> CreateAsync(Guid? copyOf = null, string? suggestedName = null, int? priceType = null,
        bool isSetPrice = false)
    {
        Product? product;
        if (copyOf is Guid id)
        {
            var source = await productApiService.GetProductApiAsync(id);
            if (source is null || !source.IsSuccess || source.Data is null)
            {
                snackbar.Add($"{localizer["Error"]} : {source.ErrorMessage}", Severity.Error);
                return null;
            }
            product = source.Data;
            // The copy keeps the source's other fields but gets a new id, the suggested or an
            // empty name, blank codes, a zero status and fresh dates.
            product.ProductId = Guid.NewGuid();
            product.Name = suggestedName ?? string.Empty;
            product.InternalCode = string.Empty;
            product.BarCode = string.Empty;
            product.ExternalRef = string.Empty;
            product.ProductStatus = 0;
            product.xModifiedDate = product.ModifiedDate = product.CreateDate = DateTime.Now;
        }
        else
        {
            product = new Product
            {
                ProductId = Guid.NewGuid(),
                ProductType = EProductType.DIRECT_SALE,
                IsActive = true,
                ProductSubCategoryId = ProductSubCategory.NoProductSubCategoryId,
                DefaultTaxId = Tax.EmptyTaxId,
                CreateDate = DateTime.Now,
                xModifiedDate = DateTime.Now,
                ModifiedDate = DateTime.Now,
            };
        }
        // Lines are fetched once, before the loop, so every retry compares against the same list.
        var lines = await productApiService.GetProductLinesApiAsync(new ProductFilters());
        if (!lines.IsSuccess)
        {
            snackbar.Add($"{localizer["Error"]} : {lines.ErrorMessage}", Severity.Error);
            return null;
        }
        while (true)
        {
            var name = await TextPromptDialog.AskAsync(dialogService, localizer["NewProduct"],
                localizer["EnterNewProductName"], product.Name ?? string.Empty);
            // Cancel (null) or a blank name ends creation with no product.
            if (name is null || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            product.Name = name.Trim();
            // Names are compared trimmed and case-insensitively in the current culture, so "
            // Coffee" matches "coffee".
            var same = (lines.Data?.ProductLines ?? [])
                .Where(p => string.Equals(p.Name?.Trim(), product.Name, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
            if (same.Count == 0)
            {
                break;
            }
            // A fresh product with a taken name opens the existing one rather than creating a
            // duplicate; a copy stays in the loop so the user picks another name.
            if (copyOf is null)
            {
                return await OpenExistingAsync(same);
            }
            snackbar.Add(localizer["ProductExists", product.Name], Severity.Warning);
        }
        // keyPrice is true when the amount targets one specific price. With neither argument,
        // entering 2.50 sets the standard price and the high, low, third, fourth and fifth prices
        // all to 2.50. With isSetPrice the set price is filled, and a priceType given as well
        // still fills its matching field.
        var keyPrice = isSetPrice || priceType is not null;
        var price = await NumberPromptDialog.AskAsync(dialogService,
            localizer[isSetPrice ? "EnterSetPrice" : PricePromptKey(priceType)], true, 0M);
        if (price is not null)
        {
            var amount = (decimal)price;
            if (isSetPrice)
            {
                product.SetUnitSellPrice = amount;
            }
            else if (!keyPrice || priceType == PriceTypeMode.NORMAL.Id)
            {
                product.StandardUnitSellPrice = amount;
            }
            if (!keyPrice)
            {
                product.HighUnitSellPrice = product.LowUnitSellPrice =
                    product.UnitSellPrice3 = product.UnitSellPrice4 = product.UnitSellPrice5 = amount;
            }
            else if (priceType == PriceTypeMode.HAUT.Id)
            {
                product.HighUnitSellPrice = amount;
            }
            else if (priceType == PriceTypeMode.BAS.Id)
            {
                product.LowUnitSellPrice = amount;
            }
            else if (priceType == PriceTypeMode.PRIX3.Id)
            {
                product.UnitSellPrice3 = amount;
            }
            else if (priceType == PriceTypeMode.PRIX4.Id)
            {
                product.UnitSellPrice4 = amount;
            }
            else if (priceType == PriceTypeMode.PRIX5.Id)
            {
                product.UnitSellPrice5 = amount;
            }
        }
        else
        {
            // Cancelling the price prompt abandons creation before anything is saved.
            return null;
        }
        var created = await productApiService.CreateProductApiAsync(new CreateProductRequest
        {
            ProductToCreate = product,
            WithProductSet = true,
            WithRecipe = copyOf is not null,
        });
        if (created is null || !created.IsSuccess || created.Data is null)
        {
            snackbar.Add($"{localizer["Error"]} : {created.ErrorMessage}", Severity.Error);
            return null;
        }
        changes.Mark(ETransferConfigDataFlag.PRODUCT);
        return created.Data;
    }

    /// <summary>
    /// Maps the raw price-type number to a resource key for the prompt; null asks for a plain unit
    /// price, and any unlisted number falls back to CopyPriceNormal.
    /// </summary>
    private static string PricePromptKey(int? priceType) => priceType switch
    {
        null => "EnterUnitPrice",
        1 => "CopyPrice1",
        2 => "CopyPrice2",
        6 => "CopyPrice3",
        7 => "CopyPrice4",
        8 => "CopyPrice5",
        _ => "CopyPriceNormal",
    };

    /// <summary>
    /// Receives the non-empty match list from the name check. More than one match is ambiguous, so
    /// it only shows a message and returns null.
    /// </summary>
    private async Task<Product?> OpenExistingAsync(List<ProductLine> same)
    {
        if (same.Count > 1)
        {
            await dialogService.ShowMessageBoxAsync(localizer["NewProduct"],
                localizer["SeveralProductsSameName"], "OK");
            return null;
        }
        var line = same[0];
        // An inactive product is recovered only on an explicit Yes; No or closing the box (null)
        // returns null.
        if (!line.IsActive && !(await dialogService.ShowMessageBoxAsync(localizer["NewProduct"],
            localizer["RecoverProduct", line.Name], localizer["Yes"], localizer["No"]) ?? false))
        {
            return null;
        }
        var loaded = await productApiService.GetProductApiAsync(line.ProductId);
        if (loaded is null || !loaded.IsSuccess || loaded.Data is null)
        {
            snackbar.Add($"{localizer["Error"]} : {loaded.ErrorMessage}", Severity.Error);
            return null;
        }
        var product = loaded.Data;
        // An active product is returned without saving or marking changes.
        if (product.IsActive == true)
        {
            return product;
        }
        product.IsActive = true;
        var saved = await productApiService.SaveProductApiAsync(product);
        if (!saved.IsSuccess)
        {
            snackbar.Add($"{localizer["Error"]} : {saved.ErrorMessage}", Severity.Error);
            return null;
        }
        changes.Mark(ETransferConfigDataFlag.PRODUCT);
        // Falls back to the locally updated product when the save returns no data.
        return saved.Data ?? product;
    }
}
