using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Permissions;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// The product form's state and behaviour, free of the UI: the <see cref="Product" /> being edited
/// (scalars and the recipe components), the suppliers and tags its panes own separately, and their
/// loading and saving.
/// </summary>
public sealed class ProductFormModel
{
    /// <summary>The largest tare, in grams, the form accepts.</summary>
    public const int TareMax = 9999;

    /// <summary>
    /// The host through which every load, save, delete and lookup of the form passes.
    /// </summary>
    private IProductFormSource _Source;
    /// <summary>
    /// Optional: when null, no permission is observed on price saves or deletions.
    /// </summary>
    private IUserPermissionObserver? _Permissions;
    /// <summary>
    /// Keeps the off-sales option visible after the user un-flags a product that was loaded with
    /// the flag.
    /// </summary>
    private bool _WasOffSales;
    /// <summary>
    /// An empty snapshot means no product is loaded, which is how IsLoaded tells; it is retaken
    /// after each successful save.
    /// </summary>
    private string _Snapshot = string.Empty;
    /// <summary>
    /// Trimmed, so a name that only gains spaces is not checked again for duplicates.
    /// </summary>
    private string? _SavedName;

    public ProductFormModel(IProductFormSource source, IUserPermissionObserver? permissions = null)
    {
        _Source = source;
        _Permissions = permissions;
    }

    /// <summary>
    /// The product being created or edited — scalars and the recipe components. Mutated in place by the panes.
    /// </summary>
    public Product Product { get; private set; } = new();

    /// <summary>
    /// The tenant options, A4/A5 toggles and providers used by the pricing and configuration features.
    /// </summary>
    public ProductFormSettings Settings { get; private set; } = new(new PricingOptions(), false, false, false,
        new Dictionary<EPrintLocation, string>(), false, false, false, false, null, false);

    /// <summary>
    /// Whether the off-sales option is offered: the tenant's <c>OffSalesMode</c> option is enabled, or the
    /// loaded product already carries the flag (an un-flag is always available).
    /// </summary>
    public bool IsOffSalesVisible => OffSalesRules.IsOptionVisible(Settings.OffSalesEnabled, _WasOffSales || Product.OffSales == true);

    /// <summary>
    /// The suppliers of the loaded product — empty until <see cref="LoadAsync" /> reads one;
    /// saved only by <see cref="SaveSuppliersAsync" /> (the page's suppliers pane).
    /// </summary>
    public Supplier[] Suppliers { get; private set; } = [];

    /// <summary>
    /// The name of the brand the product carries, shown on the closed brand picker — <c>null</c>
    /// when the product has no brand or its name is not loaded.
    /// </summary>
    public string? BrandName { get; private set; }

    /// <summary>
    /// The tenant's named tags — empty until <see cref="LoadAsync" /> reads them.
    /// </summary>
    public Label[] NamedTags { get; private set; } = [];

    /// <summary>
    /// The codes of the product's assigned tags, as text — empty until <see cref="LoadAsync" />
    /// reads them; saved by <see cref="SaveTagsAsync" />.
    /// </summary>
    public string[] AssignedTags { get; private set; } = [];

    /// <summary>
    /// The product's modifiers, the ones the modifiers dialog picks and <see cref="Product" />'s
    /// <c>ProductModifiers</c> then saves.
    /// </summary>
    public List<ProductModifier> Modifiers { get; private set; } = [];

    /// <summary>The display form of <see cref="Modifiers" />.</summary>
    public string ModifiersDescription => Product.GetProductModifiersDescription(Modifiers);

    /// <summary>
    /// Whether at least one of the product's adjective lists carries the control extra — a list ends
    /// with <c>,</c> when it does not (<see cref="RefreshAdjectivesControl" />, on load).
    /// </summary>
    public bool WithAdjectivesControl { get; private set; }

    /// <summary>Whether the product is a placeholder rather than sold.</summary>
    public bool IsPending => Product.ProductStatus == EProductStatus.STATUS_PENDING;

    public bool IsAdmin { get; set; }

    public bool IsGroup { get; set; }

    /// <summary>An additional tax rate expressed in percent, or null when absent.</summary>
    public decimal? GetTaxPart(int index) => Product.GetAdditionalTaxRate(index) is { } rate ? (decimal)rate * 100m : null;

    /// <summary>Sets an additional tax rate from a percentage; null clears it.</summary>
    public void SetTaxPart(int index, decimal? percent) => Product.SetAdditionalTaxRate(index, percent is { } value ? (double)(value / 100m) : null);

    /// <summary>
    /// Whether the product diverges from the snapshot taken at the last load or save.
    /// </summary>
    public bool HasChanges => ObjectHelper.SerializeObject(Product) != _Snapshot;

    /// <summary>Whether the form changes one of the unit or cost prices of a loaded product against the saved values.</summary>
    public bool HasPriceChanges => IsLoaded && !Prices(Product).SequenceEqual(Prices(ObjectHelper.DeserializeObject<Product>(_Snapshot)));

    /// <summary>
    /// Both sides of HasPriceChanges go through this method, so the order only has to stay the same
    /// in both; adding a price field here makes it count as a price change.
    /// </summary>
    private static decimal?[] Prices(Product product) =>
    [
        product.StandardUnitSellPrice, product.HighUnitSellPrice, product.LowUnitSellPrice, product.UnitSellPrice3, product.UnitSellPrice4, product.UnitSellPrice5, product.SetUnitSellPrice, product.UnitCostPriceTaxExcluding,
        product.UnitPricePerUnitCode, product.ExtraUnitSellPrice, product.CustomUnitSellPrice, product.GlobalPackUnitSellPrice
    ];

    /// <summary>
    /// The allergens of the product as the allergen picker shows them (see <see cref="Allergen.GetAllergensString" />).
    /// </summary>
    public string? AllergensDisplay => Allergen.GetAllergensString(Product.Allergens);

    /// <summary>
    /// The allergen numbers of the product, as pre-selection of its allergen dialog
    /// (<see cref="Product.Allergens" />).
    /// </summary>
    public IReadOnlyList<int> SelectedAllergens => Allergen.GetAllergensNum(Product.Allergens);

    /// <summary>
    /// The tags of the product as the tags button shows them — the assigned codes resolved to the
    /// tenant's names, sorted, joined; the code itself when no such tag exists.
    /// </summary>
    public string TagsDisplay => string.Join(", ", AssignedTags
        .Select(code => NamedTags.FirstOrDefault(t => t.Code == code)?.Name ?? code)
        .Order(StringComparer.OrdinalIgnoreCase));

    /// <summary>
    /// The failure of the last suppliers load — <c>null</c> when the call answered or was not made.
    /// </summary>
    public ProductFormError? SuppliersError { get; private set; }

    /// <summary>
    /// Reads the product, the form's settings, the product's suppliers, its brand name and its tags
    /// through the host. A failing call yields a <see cref="ProductFormError" /> (carrying the
    /// failing <see cref="ProductFormSubject" />) for the page to display; a suppliers failure is kept
    /// in <see cref="SuppliersError" /> instead. Returns <c>null</c> otherwise.
    /// </summary>
    public async Task<ProductFormError?> LoadAsync(Guid productId)
    {
        // A failed product read stops the load before anything is replaced, so the form keeps its
        // previous state.
        var productResult = await _Source.GetProductAsync(productId);
        if (!productResult.IsSuccess)
        {
            return new ProductFormError(ProductFormSubject.Product, productResult.ErrorMessage!);
        }

        // No product and no error returns no error either; the snapshot stays empty, so the form
        // stays not loaded.
        if (productResult.Data is null)
        {
            return null;
        }

        Product = productResult.Data;
        _WasOffSales = Product.OffSales == true;
        // The snapshot is taken before settings and the other reads, so it holds the product
        // exactly as the backend returned it.
        _Snapshot = ObjectHelper.SerializeObject(Product);
        _SavedName = Product.Name?.Trim();
        // Copied into a new list, so the dialog's list is not the product's own until SetModifiers
        // replaces both.
        Modifiers = [.. Product.ProductModifiers];
        // Reads the trailing commas as stored, before any edit rewrites them.
        RefreshAdjectivesControl();

        // From here on a failure returns an error, but the product is already in place and loaded.
        var settingsResult = await _Source.GetSettingsAsync();
        if (!settingsResult.IsSuccess || settingsResult.Data is null)
        {
            return new ProductFormError(ProductFormSubject.Settings, settingsResult.ErrorMessage!);
        }

        Settings = settingsResult.Data;

        // A suppliers failure does not stop the load; it is kept aside and the suppliers become
        // empty.
        var suppliersResult = await _Source.GetProductSuppliersAsync(Product.ProductId);
        SuppliersError = suppliersResult.IsSuccess ? null : new ProductFormError(ProductFormSubject.Suppliers, suppliersResult.ErrorMessage!);
        Suppliers = suppliersResult.Data ?? [];

        // Brands are read only when the product links one; an id missing from the list leaves the
        // name null.
        if (Product.BrandId is { } brandId)
        {
            var brandsResult = await _Source.GetBrandsAsync();
            if (!brandsResult.IsSuccess)
            {
                return new ProductFormError(ProductFormSubject.Brands, brandsResult.ErrorMessage!);
            }
            BrandName = brandsResult.Data?.FirstOrDefault(b => b.BrandId == brandId)?.Name;
        }

        var tagsResult = await _Source.GetTagsAsync(Product.ProductId);
        if (!tagsResult.IsSuccess)
        {
            return new ProductFormError(ProductFormSubject.Tags, tagsResult.ErrorMessage!);
        }

        (NamedTags, AssignedTags) = tagsResult.Data;
        return null;
    }

    /// <summary>Whether a product is loaded into the form.</summary>
    public bool IsLoaded => _Snapshot.Length > 0;

    /// <summary>
    /// The tax rate of the product for the form field's display: the sale label when no tax is
    /// selected (<c>DefaultTaxId</c> is the empty tax), the rate in percent otherwise.
    /// </summary>
    public string? DisplayTaxRate(string? saleLabel) =>
        Product.DefaultTaxId is { } id && id == Tax.EmptyTaxId ? saleLabel : Product.TaxRate.GetValueOrDefault().ToString("P2");

    /// <summary>
    /// Applies the tax to the product: its id, code and rate. A <c>null</c> tax selects
    /// <see cref="Tax.EmptyTaxId" />: the field then displays the sale label (<see cref="DisplayTaxRate" />).
    /// </summary>
    public void SetTax(Tax? tax)
    {
        // With no tax chosen, the empty tax is applied, so its code and rate are whatever a new
        // Tax carries.
        tax ??= new Tax { TaxId = Tax.EmptyTaxId };
        Product.DefaultTaxId = tax.TaxId;
        Product.TaxCode = tax.Code;
        Product.TaxRate = tax.Value;
    }

    /// <summary>
    /// Sets both the category and the sub-category of the product together.
    /// </summary>
    public void SetSubCategory(ProductCategory category, ProductSubCategory subCategory)
    {
        Product.ProductCategoryName = category.Name;
        Product.ProductSubCategoryName = subCategory.Name;
        Product.ProductSubCategoryId = subCategory.ProductSubCategoryId;
    }

    /// <summary>
    /// Applies the chosen brand to the product, <c>null</c> clearing the link (<see cref="Product.BrandId" />).
    /// </summary>
    public void SetBrand(Brand? brand)
    {
        Product.BrandId = brand?.BrandId;
        BrandName = brand?.Name;
    }

    /// <summary>
    /// Saves the product's suppliers through its own call (the page's suppliers pane);
    /// <c>null</c> on success, the error message otherwise.
    /// </summary>
    public async Task<string?> SaveSuppliersAsync(Supplier[] suppliers)
    {
        // The price permission is observed before the call, whether or not the save succeeds.
        ObservePriceChanges();

        var result = await _Source.SaveProductSuppliersAsync(Product, suppliers);
        if (!result.IsSuccess)
        {
            return result.ErrorMessage;
        }
        Suppliers = suppliers;
        // The snapshot is retaken from the whole product, so after this any unsaved edits also
        // stop counting as changes.
        _Snapshot = ObjectHelper.SerializeObject(Product);
        return null;
    }

    /// <summary>
    /// Saves the product's assigned tags through their own call (the page's tags pane);
    /// <c>null</c> on success, the error message otherwise.
    /// </summary>
    public async Task<string?> SaveTagsAsync(string[] codes)
    {
        var result = await _Source.SaveTagsAsync(Product.ProductId, codes);
        if (!result.IsSuccess)
        {
            return result.ErrorMessage;
        }
        // Kept only after the backend accepted them, so a failed save leaves the previous codes
        // shown.
        AssignedTags = codes;
        return null;
    }

    /// <summary>
    /// Sets <see cref="Product.RecipeId" /> and, on a loaded product, adopts it into the snapshot so
    /// <see cref="HasChanges" /> stays about the edits. <c>null</c> clears the link.
    /// </summary>
    public void AdoptRecipe(Guid? recipeId)
    {
        Product.RecipeId = recipeId;
        if (!IsLoaded)
        {
            return;
        }

        // Only the recipe is patched into the saved copy; every other pending edit still counts in
        // HasChanges.
        var saved = ObjectHelper.DeserializeObject<Product>(_Snapshot)!;
        saved.RecipeId = recipeId;
        _Snapshot = ObjectHelper.SerializeObject(saved);
    }

    /// <summary>
    /// Sets <see cref="Product.IsConfigurable" /> and, on a loaded product, adopts it into the snapshot,
    /// like the recipe, so <see cref="HasChanges" /> stays about the edits.
    /// </summary>
    public void AdoptConfigurable(bool isConfigurable)
    {
        // An unchanged value returns early, so the snapshot is not rewritten.
        if (Product.IsConfigurable == isConfigurable)
        {
            return;
        }

        Product.IsConfigurable = isConfigurable;
        if (!IsLoaded)
        {
            return;
        }

        var saved = ObjectHelper.DeserializeObject<Product>(_Snapshot)!;
        saved.IsConfigurable = isConfigurable;
        _Snapshot = ObjectHelper.SerializeObject(saved);
    }

    /// <summary>
    /// Replaces the product's allergen numbers with the dialog's checks, comma-separated
    /// (<see cref="Product.Allergens" />).
    /// </summary>
    public void SetAllergens(IEnumerable<int> codes) => Product.Allergens = string.Join(",", codes);

    /// <summary>
    /// Replaces the product's modifiers (the dialog's selection) into the editing copy
    /// (<see cref="Product.ProductModifiers" />), for the product save to take with it.
    /// </summary>
    public void SetModifiers(List<ProductModifier> modifiers)
    {
        Modifiers = modifiers;
        Product.ProductModifiers = modifiers;
    }

    /// <summary>
    /// Sets the tare when <paramref name="grams" /> lies between 0 and <see cref="TareMax" />;
    /// <c>false</c> otherwise.
    /// </summary>
    public bool SetTare(int grams)
    {
        // Inclusive range: 0 and 9999 are accepted; a refused value leaves the tare as it was.
        if (grams is < 0 or > TareMax)
        {
            return false;
        }

        Product.Tare = grams;
        return true;
    }

    /// <summary>
    /// The categories of one of the product's three <c>AdjectiveCategory</c> lists — comma-separated
    /// in the column. 1, 2 or 3.
    /// </summary>
    public IReadOnlyList<string> AdjectiveCategories(int list) =>
        (AdjectiveField(list) ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    /// <summary>
    /// Replaces one of the product's <c>AdjectiveCategory</c> lists, then applies the control extra
    /// to all lists. 1, 2 or 3; an empty list clears it.
    /// </summary>
    public void SetAdjectiveCategories(int list, IReadOnlyList<string> categories)
    {
        // An empty selection stores null rather than an empty string, which WithControl then
        // leaves as is.
        var named = categories.Count == 0 ? null : string.Join(",", categories);
        switch (list)
        {
            case 1: Product.AdjectiveCategory = named; break;
            case 2: Product.AdjectiveCategory2 = named; break;
            // Any list number other than 1 or 2 writes the third list.
            default: Product.AdjectiveCategory3 = named; break;
        }

        // Runs after the write, so the new list also gets or loses its trailing comma.
        RecomputeAdjectiveCategories();
    }

    /// <summary>
    /// Sets the control extra into all three adjective lists.
    /// </summary>
    public void SetWithAdjectivesControl(bool value)
    {
        // Set before recomputing, since WithControl reads this flag.
        WithAdjectivesControl = value;
        RecomputeAdjectiveCategories();
    }

    /// <summary>
    /// Asks the AI for the product's description from its name and sets it into
    /// <see cref="Product.CatalogDescription" />; <c>false</c> when the AI answered nothing.
    /// </summary>
    public async Task<bool> DescribeWithAiAsync()
    {
        var suggestion = await _Source.DescribeProductAsync(Product.Name);
        if (string.IsNullOrWhiteSpace(suggestion))
        {
            return false;
        }

        Product.CatalogDescription = suggestion;
        return true;
    }

    /// <summary>Saves the product object through the host.</summary>
    public async Task<ApiResult<Product>> SaveAsync()
    {
        ObservePriceChanges();

        var result = await _Source.SaveProductAsync(Product);
        if (result.IsSuccess)
        {
            _Snapshot = ObjectHelper.SerializeObject(Product);
            _SavedName = Product.Name?.Trim();
        }
        return result;
    }

    /// <summary>
    /// Whether the form's product name is taken by another product — <c>false</c> when the trimmed
    /// name did not change (case-insensitively) since the last load or save.
    /// </summary>
    public async Task<bool> IsNameTakenAsync()
    {
        // Short-circuits: an unchanged name, e.g. "Café " against a saved "café", makes no backend
        // call.
        return !string.Equals(Product.Name?.Trim(), _SavedName, StringComparison.CurrentCultureIgnoreCase)
                    && await _Source.IsNameTakenAsync(Product.ProductId, Product.Name ?? string.Empty);
    }

    /// <summary>
    /// How much stock the tenant holds on the product.
    /// </summary>
    public Task<decimal> GetRemainingStockAsync() => _Source.GetRemainingStockAsync(Product.ProductId);

    /// <summary>
    /// Deletes the product when it is only a placeholder or its stock is withdrawn, deactivates it
    /// otherwise; returns the error message of a failed host call, <c>null</c> on success.
    /// </summary>
    public async Task<string?> DeleteAsync(bool withdrawStock = false)
    {
        // Observed before either branch, whatever the result of the call.
        _Permissions?.Observe(UserPermission.ProductDeleteOrDeactivate, true, "ProductForm.DeleteOrDeactivate");
        if (IsPending || withdrawStock)
        {
            var deletion = await _Source.DeleteProductAsync(Product, withdrawStock);
            return deletion.IsSuccess ? null : deletion.ErrorMessage;
        }

        // A deep copy through serialization: the copy is deactivated and saved, and the form's
        // product is left unchanged.
        var deactivated = ObjectHelper.DeserializeObject<Product>(ObjectHelper.SerializeObject(Product))!;
        Product.Deactivate(deactivated);

        var save = await _Source.SaveProductAsync(deactivated);
        return save.IsSuccess ? null : save.ErrorMessage;
    }

    /// <summary>Observes the saving permission when the form saves a changed price.</summary>
    private void ObservePriceChanges()
    {
        // HasPriceChanges is false on an unloaded product, so a new product never observes this
        // permission.
        if (_Permissions is not null && HasPriceChanges)
        {
            _Permissions.Observe(UserPermission.ProductSavePrice, true, "ProductForm.SavePrice");
        }
    }

    /// <summary>The adjective category of one of the product's three lists; 1, 2 or 3.</summary>
    private string? AdjectiveField(int list) => list switch { 1 => Product.AdjectiveCategory, 2 => Product.AdjectiveCategory2, _ => Product.AdjectiveCategory3 };

    /// <summary>The control is on when a list does not end with <c>,</c>.</summary>
    private void RefreshAdjectivesControl() =>
        WithAdjectivesControl = new[] { Product.AdjectiveCategory, Product.AdjectiveCategory2, Product.AdjectiveCategory3 }
            .Any(field => field is not null && !field.EndsWith(','));

    /// <summary>
    /// Writes <see cref="WithAdjectivesControl" /> into each non-blank list: a trailing <c>,</c> when
    /// the control is off, none when it is on, so it reads back on the next load
    /// (<see cref="RefreshAdjectivesControl" />).
    /// </summary>
    private void RecomputeAdjectiveCategories()
    {
        Product.AdjectiveCategory = WithControl(Product.AdjectiveCategory);
        Product.AdjectiveCategory2 = WithControl(Product.AdjectiveCategory2);
        Product.AdjectiveCategory3 = WithControl(Product.AdjectiveCategory3);
    }

    /// <summary>
    /// Example: with the control off, "a,b" becomes "a,b,"; with it on, "a,b,," becomes "a,b". A
    /// null or blank list is returned unchanged.
    /// </summary>
    private string? WithControl(string? field)
    {
        if (string.IsNullOrWhiteSpace(field))
        {
            return field;
        }

        if (!WithAdjectivesControl)
        {
            // A list that already ends with a comma keeps it, so the comma is never doubled.
            return field.EndsWith(',') ? field : field + ",";
        }

        return field.TrimEnd(',');
    }

    /// <summary>The unit codes the pricing fields offer.</summary>
    public static IReadOnlyList<string> UnitCodes { get; } = ["kg", "pc", "bt", "L", "Cl", "Ml", "M", "cm"];

    /// <summary>The account codes (<c>AccountingGroupCode</c>) the product can be grouped under.</summary>
    public static IReadOnlyList<string> AccountingGroupCodes { get; } = ["701", "707", "706"];

}
