/*
 * Exposes administration reference lists as cached arrays. Each getter hands the inherited
 * CachedAsync a cache key from the constants below, a delegate that calls one API service, and an
 * empty array of the result type. Some getters also pass a projection that turns the service's
 * result type into the array returned to callers. The two invalidation methods clear entries by
 * those same keys, so a getter and its invalidation must always use the same constant.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Label = Brimera.Objects.Label;

namespace SelvoLio.Views.BlazorShared;

/// <summary>Référentiels de l'administration (catalogue, TVA, catégories, utilisateurs…) mis en cache.</summary>
public sealed class ApiReferentialSource : ApiAdminSource
{
    /// <summary>
    /// These names become cache-key suffixes and timing labels; renaming one orphans any entry
    /// still cached under the old key until it expires.
    /// </summary>
    public const string ProductLines = "liste";
    public const string Taxes = "tva";
    public const string Categories = "categories";
    public const string SubCategories = "sous-categories";
    public const string Brands = "marques";
    public const string Suppliers = "fournisseurs";
    public const string Adjectives = "adjectifs";
    public const string Labels = "etiquettes";
    public const string Users = "utilisateurs";
    public const string Roles = "roles";
    public const string Machines = "machines";
    public const string Pages = "pages";

    /// <summary>Le catalogue change plus souvent que les autres référentiels.</summary>
    private static readonly TimeSpan S_CatalogLifetime = TimeSpan.FromMinutes(2);

    /// <summary>
    /// Each service is used by exactly one getter below and by nothing else in the class.
    /// </summary>
    private readonly ProductApiService _ProductApi;
    private readonly TaxApiService _TaxApi;
    private readonly ProductCategoryApiService _CategoryApi;
    private readonly ProductSubCategoryApiService _SubCategoryApi;
    private readonly BrandApiService _BrandApi;
    private readonly SupplierApiService _SupplierApi;
    private readonly ProductAdjectiveApiService _AdjectiveApi;
    private readonly LabelApiService _LabelApi;
    private readonly UserApiService _UserApi;
    private readonly RoleApiService _RoleApi;
    private readonly PosMachineApiService _MachineApi;
    private readonly ProductPageApiService _PageApi;

    /// <summary>
    /// The cache service goes to the base class, which CachedAsync and Invalidate rely on; the API
    /// services are only stored here.
    /// </summary>
    public ApiReferentialSource(ProductApiService productApi, TaxApiService taxApi, ProductCategoryApiService categoryApi,
        ProductSubCategoryApiService subCategoryApi, BrandApiService brandApi, SupplierApiService supplierApi,
        ProductAdjectiveApiService adjectiveApi, LabelApiService labelApi, UserApiService userApi, RoleApiService roleApi,
        PosMachineApiService machineApi, ProductPageApiService pageApi, ICacheService cacheService)
        : base(cacheService)
    {
        _ProductApi = productApi;
        _TaxApi = taxApi;
        _CategoryApi = categoryApi;
        _SubCategoryApi = subCategoryApi;
        _BrandApi = brandApi;
        _SupplierApi = supplierApi;
        _AdjectiveApi = adjectiveApi;
        _LabelApi = labelApi;
        _UserApi = userApi;
        _RoleApi = roleApi;
        _MachineApi = machineApi;
        _PageApi = pageApi;
    }

    /// <summary>
    /// Only this getter passes a lifetime, so the catalogue entry expires after two minutes while
    /// the other getters use whatever CachedAsync uses when no lifetime is given. The projection
    /// maps a null ProductLines to an empty array, so a result with no lines is returned as an
    /// empty array instead of null. The request uses a freshly constructed ProductFilters, so the
    /// cached list reflects those default filter values.
    /// </summary>
    public Task<ProductLine[]> GetProductLinesAsync() =>
        CachedAsync<ProductLineResult, ProductLine[]>(
            ProductLines,
            () => _ProductApi.GetProductLinesApiAsync(new ProductFilters()),
            result => result.ProductLines ?? Array.Empty<ProductLine>(),
            Array.Empty<ProductLine>(),
            S_CatalogLifetime);

    /// <summary>
    /// The getters from here to GetLabelsAsync, plus GetMachinesAsync, pass no projection, so each
    /// service's result is returned as it comes back as the array type.
    /// </summary>
    public Task<Tax[]> GetTaxesAsync() =>
        CachedAsync(Taxes, () => _TaxApi.GetTaxesApiAsync(), Array.Empty<Tax>());

    public Task<ProductCategory[]> GetCategoriesAsync() =>
        CachedAsync(Categories, () => _CategoryApi.GetProductCategoriesApiAsync(), Array.Empty<ProductCategory>());

    public Task<ProductSubCategory[]> GetSubCategoriesAsync() =>
        CachedAsync(SubCategories, () => _SubCategoryApi.GetProductSubCategoriesApiAsync(), Array.Empty<ProductSubCategory>());

    public Task<Brand[]> GetBrandsAsync() =>
        CachedAsync(Brands, () => _BrandApi.GetBrandsApiAsync(), Array.Empty<Brand>());

    public Task<Supplier[]> GetSuppliersAsync() =>
        CachedAsync(Suppliers, () => _SupplierApi.GetSuppliersApiAsync(), Array.Empty<Supplier>());

    public Task<Adjective[]> GetAdjectivesAsync() =>
        CachedAsync(Adjectives, () => _AdjectiveApi.GetProductAdjectivesApiAsync(), Array.Empty<Adjective>());

    public Task<Label[]> GetLabelsAsync() =>
        CachedAsync(Labels, () => _LabelApi.GetLabelsApiAsync(), Array.Empty<Label>());

    /// <summary>
    /// The service returns a List, and the projection copies it with ToArray so that callers get an
    /// array like the other getters do.
    /// </summary>
    public Task<User[]> GetUsersAsync() =>
        CachedAsync<List<User>, User[]>(Users, () => _UserApi.GetAllUsersAsync(), users => users.ToArray(), Array.Empty<User>());

    /// <summary>
    /// Same List-to-array projection as for users, cached under the Roles key.
    /// </summary>
    public Task<Role[]> GetRolesAsync() =>
        CachedAsync<List<Role>, Role[]>(Roles, () => _RoleApi.GetAllRolesAsync(), roles => roles.ToArray(), Array.Empty<Role>());

    public Task<PosMachine[]> GetMachinesAsync() =>
        CachedAsync(Machines, () => _MachineApi.GetPosMachinesApiAsync(), Array.Empty<PosMachine>());

    /// <summary>
    /// The filter's type value is fixed at 0, and the cache key is just Pages. A request that used
    /// another filter value would therefore need its own key to avoid sharing this entry.
    /// </summary>
    public Task<ProductPage[]> GetProductPagesAsync() =>
        CachedAsync(Pages, () => _PageApi.GetProductPagesApiAsync(new ProductPageFilter { ProductPageTypeValue = 0 }), Array.Empty<ProductPage>());

    /// <summary>
    /// Clears just the product list; product details are never cached and need no invalidation.
    /// </summary>
    public void InvalidateCatalog() => Invalidate(ProductLines);

    /// <summary>
    /// Clears every referential except the catalogue; pricing options cached by the product-form
    /// source are not touched.
    /// </summary>
    public void InvalidateReferentials() =>
        Invalidate(Taxes, Categories, SubCategories, Brands, Suppliers, Adjectives, Labels, Users, Roles, Machines, Pages);
}
