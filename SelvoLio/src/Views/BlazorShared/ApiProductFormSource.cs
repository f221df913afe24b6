/*
 * Serves the product form from the API. The product is fetched on every request, while taxes,
 * categories and subcategories come from the referential source. Pricing options go through the
 * base cache. Without a product id, the form opens on the first product line by name. A failure at
 * either step sets LastError and returns null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace SelvoLio.Views.BlazorShared;

/// <summary>Source API de la fiche produit : produit, référentiels et options de prix.</summary>
public sealed class ApiProductFormSource : ApiAdminSource, IProductFormSource
{
    private readonly ProductApiService _ProductApi;
    private readonly ApiReferentialSource _Referentials;
    private readonly SystemConfigurationStateApiService _ConfigurationApi;

    public ApiProductFormSource(ProductApiService productApi, ApiReferentialSource referentials,
        SystemConfigurationStateApiService configurationApi, ICacheService cacheService)
        : base(cacheService)
    {
        _ProductApi = productApi;
        _Referentials = referentials;
        _ConfigurationApi = configurationApi;
    }

    public override string Timings =>
        string.Join(" · ", new[] { base.Timings, _Referentials.Timings }.Where(t => t != null));

    public async Task<Product> GetProductAsync(Guid? productId)
    {
        // A null id falls back to the first product line; if none is found, the method returns
        // before calling the product endpoint.
        Guid? id = productId ?? await FirstProductIdAsync();
        if (!id.HasValue) return null;
        var result = await MesureAsync("fiche", () => _ProductApi.GetProductApiAsync(id.Value));
        if (result.IsSuccess && result.Data != null) return result.Data;
        LastError = "/Product/Product : " + (result.ErrorMessage ?? "réponse vide");
        return null;
    }

    /// <summary>Sans produit demandé, la fiche s'ouvre sur le premier produit par ordre alphabétique.</summary>
    private async Task<Guid?> FirstProductIdAsync()
    {
        ProductLine[] lines = await _Referentials.GetProductLinesAsync();
        // For example, lines named "Pomme" and "Abricot" open the form on "Abricot".
        if (lines.Length != 0) return lines.OrderBy(p => p.Name).First().ProductId;
        LastError = _Referentials.LastError ?? "/Product/ProductLines : réponse vide.";
        return null;
    }

    public Task<Tax[]> GetTaxesAsync() => _Referentials.GetTaxesAsync();

    public Task<ProductCategory[]> GetCategoriesAsync() => _Referentials.GetCategoriesAsync();

    public Task<ProductSubCategory[]> GetSubCategoriesAsync() => _Referentials.GetSubCategoriesAsync();

    /// <summary>
    /// Cached per point of sale under "config-prix" for the default lifetime. A failed call returns
    /// a new empty PricingOptions, which is not cached.
    /// </summary>
    public Task<PricingOptions> GetPricingOptionsAsync() =>
        CachedAsync<SystemConfigurationState, PricingOptions>(
            "config-prix",
            () => _ConfigurationApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.PricingManager.Code),
            state => new PricingSystemConfigurationStateManager(state).PricingOptions,
            new PricingOptions());
}
