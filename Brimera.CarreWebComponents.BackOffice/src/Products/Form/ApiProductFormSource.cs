/*
 * Supplies a product editing form with the data it reads and writes by passing calls through to a
 * set of API services and an AI service. The save, delete, supplier and tag writes mark product
 * data on the shared BackOfficeChanges tracker, but only when the underlying call succeeds.
 * GetSettingsAsync makes four service calls in sequence, stops at the first failure, and folds the
 * results into a ProductFormSettings record. The picker name lists go through two shared helpers
 * that drop null and empty names, remove duplicates and sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Licences;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.CarreWebComponents.Services;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// All dependencies arrive through the constructor, and the shown code never reassigns them, so
/// every method of one instance works with the same services and the same change tracker.
/// </summary>
public sealed class ApiProductFormSource : IProductFormSource
{
    private ProductApiService _productApiService;
    private StockApiService _stockApiService;
    private ProductSupplierApiService _productSupplierApiService;
    private SupplierApiService _supplierApiService;
    private BrandApiService _brandApiService;
    private TaxApiService _taxApiService;
    private ProductPageApiService _productPageApiService;
    private ProductAdjectiveApiService _adjectiveApiService;
    private LabelApiService _labelApiService;
    private SystemConfigurationStateApiService _configurationApiService;
    private PosMachineApiService _posMachineApiService;
    private BusinessEntityApiService _businessEntityApiService;
    private AIService _aiService;
    private PrintLocationNames _printLocationNames;
    private IPosContext _posContext;
    private BackOfficeChanges _changes;

    public ApiProductFormSource(ProductApiService productApiService, StockApiService stockApiService, ProductSupplierApiService productSupplierApiService, SupplierApiService supplierApiService, BrandApiService brandApiService, TaxApiService taxApiService, ProductPageApiService productPageApiService, ProductAdjectiveApiService adjectiveApiService, LabelApiService labelApiService, SystemConfigurationStateApiService configurationApiService, PosMachineApiService posMachineApiService, BusinessEntityApiService businessEntityApiService, AIService aiService, PrintLocationNames printLocationNames, IPosContext posContext, BackOfficeChanges changes)
    {
        _productApiService = productApiService;
        _stockApiService = stockApiService;
        _productSupplierApiService = productSupplierApiService;
        _supplierApiService = supplierApiService;
        _brandApiService = brandApiService;
        _taxApiService = taxApiService;
        _productPageApiService = productPageApiService;
        _adjectiveApiService = adjectiveApiService;
        _labelApiService = labelApiService;
        _configurationApiService = configurationApiService;
        _posMachineApiService = posMachineApiService;
        _businessEntityApiService = businessEntityApiService;
        _aiService = aiService;
        _printLocationNames = printLocationNames;
        _posContext = posContext;
        _changes = changes;
    }

    public Task<ApiResult<Product>> GetProductAsync(Guid productId)
    {
        return _productApiService.GetProductApiAsync(productId);
    }

    public async Task<ApiResult<Product>> SaveProductAsync(Product product)
    {
        ApiResult<Product> result = await _productApiService.SaveProductApiAsync(product);
        // A failed save leaves the change tracker untouched, so nothing is flagged for transfer
        // unless the server accepted the product.
        if (result.IsSuccess) { _changes.Mark(ETransferConfigDataFlag.ProductData); }
        return result;
    }

    public async Task<bool> IsNameTakenAsync(Guid productId, string name)
    {
        // Loads every product line with an empty filter and compares trimmed names
        // case-insensitively under the current culture. The product's own line is excluded, so a
        // product keeps its own name when it is saved again. For example, another product named
        // "Latte " makes "latte" taken. If the call fails, Data is null and the method returns
        // false. The name argument must not be null, because it is trimmed directly.
        ApiResult<ProductLineResult> result = await _productApiService.GetProductLinesApiAsync(new ProductFilters());
        IEnumerable<ProductLine> lines = result.Data?.ProductLines ?? Array.Empty<ProductLine>();
        return lines.Any(p => p.ProductId != productId && string.Equals(p.Name?.Trim(), name.Trim(), StringComparison.CurrentCultureIgnoreCase));
    }

    public async Task<ApiResult<bool>> DeleteProductAsync(Product product, bool withdrawStock = false)
    {
        ApiResult<bool> result = await _productApiService.DeleteProductApiAsync(product, withdrawStock);
        if (result.IsSuccess) { _changes.Mark(ETransferConfigDataFlag.ProductData); }
        return result;
    }

    public async Task<decimal> GetRemainingStockAsync(Guid productId)
    {
        ApiResult<ProductInStock> result = await _stockApiService.GetProductStockAsync(productId);
        // If there is no stock data, including after a failed call, the remaining stock reads as
        // zero.
        return result.Data?.QtyInStock ?? 0m;
    }

    public async Task<ApiResult<ProductFormSettings>> GetSettingsAsync()
    {
        // The four calls run in order. The first one that fails returns its error message, and the
        // calls after it are never made.
        ApiResult<SystemConfigurationState> pricing = await _configurationApiService.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.PricingManager.Code);
        if (!pricing.IsSuccess) { return ApiResult<ProductFormSettings>.Failure(pricing.ErrorMessage); }
        ApiResult<SystemConfigurationState> business = await _configurationApiService.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.BusinessConfigurationData.Code);
        if (!business.IsSuccess) { return ApiResult<ProductFormSettings>.Failure(business.ErrorMessage); }
        ApiResult<PosMachine[]> machines = await _posMachineApiService.GetPosMachinesApiAsync();
        if (!machines.IsSuccess) { return ApiResult<ProductFormSettings>.Failure(machines.ErrorMessage); }
        ApiResult<BusinessEntity> entity = await _businessEntityApiService.GetDefaultBusinessEntityAsync();
        if (!entity.IsSuccess) { return ApiResult<ProductFormSettings>.Failure(entity.ErrorMessage); }

        // The server machine is the POS machine whose name matches the context's server machine
        // name, ignoring case. If no machine matches, every flag read from it below becomes false.
        PosMachine? server = machines.Data?.FirstOrDefault(m => string.Equals(m.Name, _posContext.ServerMachineName, StringComparison.OrdinalIgnoreCase));
        LicenceReader licence = new LicenceReader(server?.LicenceKey ?? string.Empty);
        // The loyalty feature shows only when all three hold: a server machine was found, it has
        // special offers on, and its licence unlocks the FID system.
        bool hasFid = server is not null && server.SpecialOffers && licence.IsFidSystemDeblocked;
        // Missing pricing data falls back to a default PricingOptions instead of failing the whole
        // settings load.
        PricingOptions pricingOptions = pricing.Data == null ? new PricingOptions() : new PricingSystemConfigurationStateManager(pricing.Data).PricingOptions;
        // Without business configuration data, the computed level is off.
        bool computedLevel = business.Data != null && new BusinessConfigurationSystemConfigurationStateManager(business.Data).Data.UseComputedLevel;
        IReadOnlyDictionary<EPrintLocation, string> printers = await _printLocationNames.GetAsync();

        // Both profile flags default to false when the default business entity came back with no
        // data.
        bool isBoutique = entity.Data?.IsBoutiqueProfil ?? false;
        bool isFacturation = entity.Data?.IsFacturationProfil ?? false;
        bool hasBar = server?.BarDistribution ?? false;
        bool isLicencePro = licence.IsLicencePro;
        // Level names and the off-sales switch are read only after the four checked calls have
        // succeeded.
        LevelNameConfigurationStateManager names = await LevelNames.GetLevelNameManagerAsync(_configurationApiService);
        NameDictionary levelNames = names.Names;
        bool offs = await OffSalesHelp.IsEnabledAsync(_configurationApiService);
        // Arguments are positional, so their order must match the ProductFormSettings record.
        // HasBalance comes from the server machine and is false when none was found.
        return ApiResult<ProductFormSettings>.Success(new ProductFormSettings(pricingOptions, computedLevel, hasFid, server?.Balance ?? false, printers, isBoutique, isFacturation, hasBar, isLicencePro, levelNames, offs));
    }

    public Task<ApiResult<Supplier[]>> GetSuppliersAsync()
    {
        return _supplierApiService.GetSuppliersApiAsync();
    }

    public async Task<ApiResult<Supplier[]>> GetProductSuppliersAsync(Guid productId)
    {
        ApiResult<ProductSuppliers> result = await _productSupplierApiService.GetProductSuppliersAsync(productId);
        // On success with no data, an empty supplier array is returned. On failure, only the error
        // message is carried over.
        return result.IsSuccess ? ApiResult<Supplier[]>.Success(result.Data?.Suppliers ?? Array.Empty<Supplier>()) : ApiResult<Supplier[]>.Failure(result.ErrorMessage);
    }

    public async Task<ApiResult<Product>> SaveProductSuppliersAsync(Product product, Supplier[] suppliers)
    {
        // The full supplier list is sent together with the product, as one payload.
        ProductSuppliers payload = new ProductSuppliers { Product = product, Suppliers = suppliers };
        ApiResult<ProductSuppliers> saved = await _productSupplierApiService.SaveProductSuppliersAsync(payload);
        if (!saved.IsSuccess) { return ApiResult<Product>.Failure(saved.ErrorMessage); }
        _changes.Mark(ETransferConfigDataFlag.ProductData);
        // Prefers the product returned by the server and falls back to the product that was passed
        // in when the response has none.
        return ApiResult<Product>.Success(saved.Data?.Product ?? product);
    }

    public Task<ApiResult<Brand[]>> GetBrandsAsync()
    {
        return _brandApiService.GetBrandsApiAsync();
    }

    public Task<ApiResult<Tax[]>> GetTaxesAsync()
    {
        return _taxApiService.GetTaxesApiAsync();
    }

    public async Task<ApiResult<string[]>> GetSideDishPageNamesAsync()
    {
        // Only pages matching the page type filter are fetched. Their names then pass through
        // Names, so the result is distinct, sorted and without empty entries.
        ApiResult<ProductPage[]> pages = await _productPageApiService.GetProductPagesApiAsync(new ProductPageFilter { ProductPageTypeValue = 2 });
        return Names(pages, p => p.Select(x => x.Name));
    }

    public async Task<ApiResult<string[]>> GetGroupNamesAsync()
    {
        ApiResult<ProductLineResult> lines = await _productApiService.GetProductLinesApiAsync(new ProductFilters());
        // Group names come from all product lines and are cleaned up the same way as the other
        // name lists.
        return lines.IsSuccess ? ApiResult<string[]>.Success(Distinct((lines.Data?.ProductLines ?? Array.Empty<ProductLine>()).Select(p => p.GroupName))) : ApiResult<string[]>.Failure(lines.ErrorMessage);
    }

    public async Task<ApiResult<string[]>> GetAdjectiveCategoriesAsync()
    {
        ApiResult<Adjective[]?> result = await _adjectiveApiService.GetProductAdjectivesApiAsync();
        // Adjective categories are collected in the same way, one entry per distinct non-empty
        // category.
        return Names(result, adjectives => adjectives.Select(a => a.Category));
    }

    public async Task<ApiResult<(Label[] Labels, string[] ProductLabels)>> GetTagsAsync(Guid productId)
    {
        // Two calls run in sequence, and either failure returns its error message. Only named
        // labels are kept, sorted by name with an ordinal case-insensitive comparison. All
        // product-label links are fetched and then filtered here down to the given product's label
        // codes.
        ApiResult<Label[]> labels = await _labelApiService.GetLabelsApiAsync();
        if (!labels.IsSuccess) { return ApiResult<(Label[] Labels, string[] ProductLabels)>.Failure(labels.ErrorMessage); }
        ApiResult<ProductLabel[]> links = await _labelApiService.GetProductLabelsApiAsync();
        if (!links.IsSuccess) { return ApiResult<(Label[] Labels, string[] ProductLabels)>.Failure(links.ErrorMessage); }
        return ApiResult<(Label[] Labels, string[] ProductLabels)>.Success((labels.Data?.Where(l => l.IsNamed).OrderBy(l => l.Name, StringComparer.OrdinalIgnoreCase).ToArray() ?? Array.Empty<Label>(), links.Data?.Where(l => l.ProductId == productId).Select(l => l.LabelCode).ToArray() ?? Array.Empty<string>()));
    }

    public async Task<ApiResult<bool>> SaveTagsAsync(Guid productId, string[] codes)
    {
        // The product's whole set of label codes is sent as a single assignment.
        ProductLabelAssignment assignment = new ProductLabelAssignment { ProductId = productId, LabelCodes = codes };
        ApiResult<bool> result = await _labelApiService.SaveProductLabelsApiAsync(new[] { assignment });
        if (result.IsSuccess) { _changes.Mark(ETransferConfigDataFlag.ProductData); }
        return result;
    }

    /// <summary>
    /// Both AI methods return whatever the AI service produces, unchanged.
    /// </summary>
    public Task<string> DescribeProductAsync(string productName)
    {
        return _aiService.DescribeProductAsync(productName);
    }

    public Task<string> GetAiQualifierAsync()
    {
        return _aiService.GetAiSourceQualifierAsync();
    }

    /// <summary>
    /// Turns a failed result into a failure carrying the same error message. A successful result
    /// with null Data is treated as an empty array before the selector runs.
    /// </summary>
    private static ApiResult<string[]> Names<T>(ApiResult<T[]> result, Func<IEnumerable<T>, IEnumerable<string>> select)
    {
        return result.IsSuccess ? ApiResult<string[]>.Success(Distinct(select(result.Data ?? Array.Empty<T>()))) : ApiResult<string[]>.Failure(result.ErrorMessage);
    }

    private static string[] Distinct(IEnumerable<string> names)
    {
        // OfType drops null names and the length check drops empty ones, while whitespace-only
        // names are kept. Distinct uses default, case-sensitive string equality, so "Tea" and
        // "tea" both remain. For example, ["b", null, "", "a", "b"] becomes ["a", "b"].
        return names.OfType<string>().Where(n => n.Length > 0).Distinct().Order().ToArray();
    }
}

/// <summary>
/// Settings for the product form, built by GetSettingsAsync. That method always supplies LevelNames
/// and OffSalesEnabled, so the defaults apply only to other constructions.
/// </summary>
public sealed record ProductFormSettings(PricingOptions PricingOptions, bool UseComputedLevel, bool IsFidVisible, bool HasBalance, IReadOnlyDictionary<EPrintLocation, string> PrinterNames, bool IsBoutique, bool IsFacturation, bool HasBarDistribution, bool IsLicencePro, NameDictionary LevelNames = null!, bool OffSalesEnabled = false);
