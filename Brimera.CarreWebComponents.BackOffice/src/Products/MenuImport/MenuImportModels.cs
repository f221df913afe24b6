namespace Brimera.CarreWebComponents.BackOffice.Products.MenuImport;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Custom.Ai;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Mutable state of a section shown by the import dialog.
/// </summary>
public sealed class MenuImportSection
{
    /// <summary>
    /// Creates a section.
    /// </summary>
    /// <param name="name">The category name of the section.</param>
    public MenuImportSection(string name)
    {
        // A section starts expanded so its lines show as soon as the dialog opens.
        Name = name;
        Lines = new List<MenuImportLine>();
        IsExpanded = true;
    }

    /// <summary>
    /// Gets or sets the category name of the section.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets the product lines of this section.
    /// </summary>
    public List<MenuImportLine> Lines { get; }

    /// <summary>
    /// Gets or sets the existing ExpressBackOffice category targeted by the section.
    /// Null means a new category will be created with the name above.
    /// </summary>
    public ProductCategory TargetCategory { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the section is expanded in the dialog.
    /// </summary>
    public bool IsExpanded { get; set; }

    /// <summary>
    /// Gets a value indicating whether the section carries a (cleaned) name.
    /// </summary>
    public bool IsResolved => !string.IsNullOrWhiteSpace(Name);

    /// <summary>
    /// Gets the display label of the section header.
    /// </summary>
    public string HeaderText => IsResolved ? Name.ToUpperInvariant() : string.Empty;

    /// <summary>
    /// Gets the lines that will really be created at apply time.
    /// </summary>
    public IEnumerable<MenuImportLine> LinesToCreate => Lines.Where(line => line.IsRetained && !line.WillUpdate);

    /// <summary>
    /// Gets a value indicating whether applying creates a new category
    /// (the section targets no existing category and brings products).
    /// </summary>
    public bool WillCreateCategory => IsResolved && TargetCategory is null && LinesToCreate.Any();
}

/// <summary>
/// Counts summing up what an apply would do.
/// </summary>
public sealed record MenuImportSummary(int ToCreate, int ToUpdate, IReadOnlyList<string> CategoriesToCreate);

/// <summary>
/// Working state of a menu-card import : the parsed sections, resolved against
/// the existing back-office referentials. No side effect until applied.
/// </summary>
public sealed class MenuImportPlan
{
    /// <summary>
    /// French leading articles stripped off section names before suggesting a category name,
    /// most specific first (longer before their prefix).
    /// </summary>
    private static readonly string[] S_LeadingArticles =
    {
        "LES ", "LE ", "LA ", "L'", "DES ", "DU ", "DE ", "D'", "NOS ", "NOTRE ",
    };

    /// <summary>
    /// The existing products, not archived, matched against the line names.
    /// </summary>
    private readonly List<Product> _Products;

    private MenuImportPlan(List<Product> products, List<ProductCategory> categories, List<ProductSubCategory> subCategories)
    {
        _Products = products;
        Categories = categories;
        SubCategories = subCategories;
    }

    /// <summary>
    /// Gets the sections of the plan, in card order.
    /// </summary>
    public List<MenuImportSection> Sections { get; } = new();

    /// <summary>
    /// Gets the existing product categories, kept live during the apply.
    /// </summary>
    public List<ProductCategory> Categories { get; }

    /// <summary>
    /// Gets the existing product sub-categories, kept live during the apply.
    /// </summary>
    public List<ProductSubCategory> SubCategories { get; }

    /// <summary>
    /// Gets all the product lines, across sections.
    /// </summary>
    public IEnumerable<MenuImportLine> Lines => Sections.SelectMany(section => section.Lines);

    /// <summary>
    /// Gets the number of selected lines.
    /// </summary>
    public int SelectedCount => Lines.Count(line => line.IsSelected);

    /// <summary>
    /// Gets the number of lines on the sheet, selected or not.
    /// </summary>
    public int TotalCount => Lines.Count();

    /// <summary>
    /// Gets the number of selected lines that carry any data.
    /// </summary>
    public int RetainedCount => Lines.Count(line => line.IsRetained);

    /// <summary>
    /// Gets a value indicating whether any line matches an existing product.
    /// </summary>
    public bool HasDuplicates => Lines.Any(line => line.IsExisting);

    /// <summary>
    /// Gets the sections still outside the existing categories and left without a usable name.
    /// </summary>
    public IReadOnlyList<MenuImportSection> UnresolvedSections
    {
        get
        {
            List<MenuImportSection> unresolved = new();
            // Only sections that would create something count; a nameless section whose lines all
            // update existing products needs no category, so it is not reported.
            unresolved.AddRange(Sections.Where(section => !section.IsResolved && section.LinesToCreate.Any()));
            return unresolved.AsReadOnly();
        }
    }

    /// <summary>
    /// Gets the summary of what an apply would do.
    /// </summary>
    public MenuImportSummary Summary
    {
        get
        {
            List<MenuImportLine> retained = Lines.Where(line => line.IsRetained).ToList();
            int toUpdate = retained.Count(line => line.WillUpdate);

            List<string> categories = new();
            categories.AddRange(Sections
                .Where(section => section.WillCreateCategory)
                .Select(section => section.Name));

            // Every retained line is either created or updated, so creations are the retained
            // count minus the updates; for 10 retained with 3 updates, ToCreate is 7.
            return new MenuImportSummary(retained.Count - toUpdate, toUpdate, categories.AsReadOnly());
        }
    }

    /// <summary>
    /// Builds the plan from the parsed card products, grouped by section.
    /// </summary>
    /// <param name="items">Parsed card products.</param>
    /// <param name="products">Existing products.</param>
    /// <param name="categories">Existing product categories.</param>
    /// <param name="subCategories">Existing product sub-categories.</param>
    /// <returns>The plan.</returns>
    public static MenuImportPlan Build(
        IEnumerable<MenuCardProduct> items,
        IEnumerable<Product> products,
        IEnumerable<ProductCategory> categories,
        IEnumerable<ProductSubCategory> subCategories = null)
    {
        // Null inputs become empty lists so the plan can always be built; archived products and
        // other product types are filtered out here, once.
        MenuImportPlan plan = new(
            products?.Where(product => product.ProductType == EProductType.Product && product.ProductStatus != EProductStatus.Archived).ToList() ?? new List<Product>(),
            categories?.ToList() ?? new List<ProductCategory>(),
            subCategories?.ToList() ?? new List<ProductSubCategory>());

        // Sections are grouped on the trimmed name, ignoring case, so "Les Vins" and " LES VINS"
        // fall into one section; a null section name joins the empty group.
        List<IGrouping<string, MenuCardProduct>> groups = items
            .GroupBy(item => (item.SectionName ?? string.Empty).Trim(), StringComparer.OrdinalIgnoreCase)
            .ToList();

        foreach (var group in groups)
        {
            // The first item's raw name stands for the whole group; the other spellings differ
            // only in case or spacing, so they clean to the same category name.
            string name = CleanCategoryName(group.First().SectionName);

            MenuImportSection section = new(name)
            {
                TargetCategory = plan.FindCategory(name),
            };

            foreach (MenuCardProduct item in group)
            {
                MenuImportLine line = new()
                {
                    Name = item.Name,
                    Price = item.Price,
                    Description = item.Description,
                };

                // Lines without a price start unselected, since creation and update both read
                // Price.Value and would throw on a missing price.
                line.IsSelected = line.HasPrice;
                // Matching runs against active, non-archived plain products only, so an archived
                // product with the same name never blocks a creation.
                line.ExistingProduct = plan.FindProduct(line.Name);
                section.Lines.Add(line);
            }

            plan.Sections.Add(section);
        }

        return plan;
    }

    /// <summary>
    /// Strips a French leading article (LES BOISSONS -&gt; BOISSONS)
    /// and returns the name in upper case.
    /// </summary>
    public static string CleanCategoryName(string section)
    {
        // Null is returned rather than an empty string, so the section reads as unresolved and
        // blocks category creation.
        if (string.IsNullOrWhiteSpace(section))
        {
            return null;
        }

        string cleaned = section.Trim().ToUpperInvariant();

        // The first matching article wins, which is why the longer articles come first: "LES "
        // must be tried before "LE ", or "LES VINS" would become "S VINS".
        foreach (string article in S_LeadingArticles)
        {
            if (cleaned.StartsWith(article, StringComparison.Ordinal))
            {
                cleaned = cleaned[article.Length..].Trim();
                break;
            }
        }

        // A section made only of an article, such as "LES", would clean to nothing; the untouched
        // upper-cased name is kept instead so the section still has a name.
        return string.IsNullOrWhiteSpace(cleaned) ? section.Trim().ToUpperInvariant() : cleaned;
    }

    /// <summary>
    /// Finds an existing product category by its name, whatever the case.
    /// </summary>
    /// <param name="name">Category name.</param>
    /// <returns>The category, or null when none matches.</returns>
    public ProductCategory FindCategory(string name)
    {
        return string.IsNullOrWhiteSpace(name)
            ? null
            : Categories.FirstOrDefault(category => string.Equals(category.Name?.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Finds an existing product by its name, whatever the case. Not found = creation.
    /// </summary>
    /// <param name="composedName">Product full name.</param>
    /// <returns>The only matching product, or null when none or several match.</returns>
    public Product FindProduct(string composedName)
    {
        if (string.IsNullOrWhiteSpace(composedName))
        {
            return null;
        }

        // Two matches are enough to know the name is ambiguous, so the scan stops there instead of
        // counting all of them.
        var matches = _Products
            .Where(product => string.Equals(product.Name?.Trim(), composedName.Trim(), StringComparison.OrdinalIgnoreCase))
            .Take(2)
            .ToList();

        // With several matches, renaming the line is the only way to tell them apart.
        return matches.Count == 1 ? matches[0] : null;
    }

    /// <summary>
    /// Renames a line and re-evaluates the duplicate matching.
    /// </summary>
    /// <param name="line">Line target.</param>
    /// <param name="name">New name.</param>
    public void Rename(MenuImportLine line, string name)
    {
        line.Name = name;
        // The duplicate match is recomputed from the new name, so renaming a line can turn an
        // update into a creation or the reverse.
        line.ExistingProduct = FindProduct(line.Name);
    }

    /// <summary>
    /// Renames a section ; known names map an existing
    /// category (no new category then), anything else suggests a new one.
    /// </summary>
    /// <param name="section">Section target.</param>
    /// <param name="name">Category name.</param>
    public void RenameSection(MenuImportSection section, string name)
    {
        section.Name = CleanCategoryName(name);
        // A renamed section that matches an existing category drops any pending category creation;
        // a name matching nothing clears the target, so a new category will be created.
        section.TargetCategory = FindCategory(section.Name);
    }

    /// <summary>
    /// Applies the same decision to every duplicate of the plan.
    /// </summary>
    /// <param name="update">true : update the existing products ; false : create a new copy.</param>
    public void SetUpdateForAllDuplicates(bool update)
    {
        foreach (MenuImportLine line in Lines.Where(line => line.IsExisting))
        {
            line.UpdateExisting = update;
        }
    }
}

/// <summary>
/// One failed product of an apply.
/// </summary>
public sealed record MenuImportFailure(string Name, string Reason);

/// <summary>
/// Result of an apply of the plan.
/// </summary>
public sealed record MenuImportReport(int Created, int Updated, IReadOnlyList<MenuImportFailure> Failures);

/// <summary>
/// Applies an import plan : creates the missing categories and sub-categories,
/// then creates or updates the products.
/// </summary>
public sealed class MenuImportWriter
{
    /// <summary>
    /// Product API service.
    /// </summary>
    private ProductApiService _ProductApi;

    /// <summary>
    /// Product category API service.
    /// </summary>
    private ProductCategoryApiService _CategoryApi;

    /// <summary>
    /// Product sub-category API service.
    /// </summary>
    private ProductSubCategoryApiService _SubCategoryApi;

    /// <summary>
    /// Data changes of the configuration transfer.
    /// </summary>
    private BackOfficeChanges _Changes;

    /// <summary>
    /// Service provider, used to observe the price permission.
    /// </summary>
    private IServiceProvider _Services;

    /// <summary>
    /// Initializes a new instance of the <see cref="MenuImportWriter"/> class.
    /// </summary>
    /// <param name="productApi">Product API service.</param>
    /// <param name="categoryApi">Product category API service.</param>
    /// <param name="subCategoryApi">Product sub-category API service.</param>
    /// <param name="changes">Data changes of the configuration transfer.</param>
    /// <param name="services">Service provider.</param>
    public MenuImportWriter(
        ProductApiService productApi,
        ProductCategoryApiService categoryApi,
        ProductSubCategoryApiService subCategoryApi,
        BackOfficeChanges changes,
        IServiceProvider services)
    {
        _ProductApi = productApi;
        _CategoryApi = categoryApi;
        _SubCategoryApi = subCategoryApi;
        _Changes = changes;
        _Services = services;
    }

    /// <summary>
    /// Applies the selected lines of the plan.
    /// </summary>
    /// <param name="plan">Import plan.</param>
    /// <param name="tax">Tax of the sheet, applied to every product.</param>
    /// <param name="progress">Progress (done, total), called once per product.</param>
    /// <returns>The report, with one failure per product not created.</returns>
    public async Task<MenuImportReport> WriteAsync(MenuImportPlan plan, Tax tax, Action<int, int> progress = null)
    {
        int created = 0;
        int updated = 0;
        List<MenuImportFailure> failures = new();

        // The total counts every retained line, updates included, and progress advances once per
        // line, failed or not, so done reaches total at the end.
        int total = plan.RetainedCount;
        int done = 0;

        foreach (MenuImportSection section in plan.Sections)
        {
            // Lines are filtered per section here, not taken from LinesToCreate, because updates
            // of existing products are processed in the same pass.
            List<MenuImportLine> lines = section.Lines.Where(line => line.IsRetained).ToList();
            if (!lines.Any())
            {
                continue;
            }

            ProductSubCategory subCategory = null;
            string subCategoryError = null;
            bool resolved = false;

            foreach (MenuImportLine line in lines)
            {
                try
                {
                    if (line.WillUpdate)
                    {
                        string error = await UpdateAsync(line);
                        if (error is not null)
                        {
                            failures.Add(new MenuImportFailure(line.Name, error));
                        }
                        else
                        {
                            updated++;
                        }
                    }
                    else
                    {
                        // The category and sub-category are resolved at most once per section, and
                        // only when the section really creates a product, so a section holding
                        // only updates never creates a category.
                        if (!resolved)
                        {
                            (subCategory, subCategoryError) = await ResolveSubCategoryAsync(plan, section);
                            resolved = true;
                        }

                        // When resolution fails, every later creation line of the section fails
                        // with the same reason, without calling the API again.
                        if (subCategory is null)
                        {
                            failures.Add(new MenuImportFailure(line.Name, subCategoryError ?? "Catégorie indisponible."));
                        }
                        else
                        {
                            string error = await CreateAsync(line, subCategory, tax);
                            if (error is not null)
                            {
                                failures.Add(new MenuImportFailure(line.Name, error));
                            }
                            else
                            {
                                created++;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    failures.Add(new MenuImportFailure(line.Name, exception.Message));
                }

                progress?.Invoke(++done, total);
            }
        }

        // The configuration transfer is flagged only when something was written; a run where every
        // line failed leaves it untouched.
        if (created + updated > 0)
        {
            _Changes.Mark(ETransferConfigDataFlag.PRODUITS_FULL);
        }

        return new MenuImportReport(created, updated, failures);
    }

    /// <summary>
    /// Creates the section category and a single "AUCUNE" sub-category when missing,
    /// and registers them in the plan so the following sections reuse them.
    /// </summary>
    /// <param name="plan">Import plan, kept live.</param>
    /// <param name="section">Section target.</param>
    /// <returns>The sub-category, or the reason it could not be created.</returns>
    private async Task<(ProductSubCategory SubCategory, string Error)> ResolveSubCategoryAsync(MenuImportPlan plan, MenuImportSection section)
    {
        if (!section.IsResolved)
        {
            return (null, "La section n'a pas de nom de catégorie.");
        }

        ProductCategory category = section.TargetCategory;

        if (category is null)
        {
            ApiResult<ProductCategory> created = await _CategoryApi.SaveProductCategoryApiAsync(new ProductCategory
            {
                ProductCategoryId = Guid.NewGuid(),
                Name = section.Name,
                BackColor = "Silver",
                ForeColor = "Black",
            });

            if (created?.IsSuccess != true || created.Data is null)
            {
                return (null, created.ErrorMessage ?? "Catégorie non enregistrée.");
            }

            category = created.Data;
            // The new category is stored on every section of the same name still without a target,
            // and added to the live category list, so a later section that maps to the same name
            // reuses it.
            foreach (MenuImportSection same in plan.Sections.Where(other => other.TargetCategory is null
                && string.Equals(other.Name, section.Name, StringComparison.OrdinalIgnoreCase)))
            {
                same.TargetCategory = category;
            }

            plan.Categories.Add(category);
        }

        // Sub-categories are matched by exact name "AUCUNE", case included, which is the name this
        // method creates.
        ProductSubCategory subCategory = plan.SubCategories
            .FirstOrDefault(sub => sub.ProductCategoryId == category.ProductCategoryId && sub.Name == "AUCUNE");

        if (subCategory is not null)
        {
            return (subCategory, null);
        }

        ApiResult<ProductSubCategory> createdSub = await _SubCategoryApi.SaveProductSubCategoryApiAsync(new ProductSubCategory
        {
            ProductSubCategoryId = Guid.NewGuid(),
            ProductCategoryId = category.ProductCategoryId,
            Name = "AUCUNE",
            Code = "AUCUNE",
            BackColor = "Silver",
            ForeColor = "Black",
        });

        if (createdSub?.IsSuccess != true || createdSub.Data is null)
        {
            return (null, createdSub.ErrorMessage ?? "Sous-catégorie non enregistrée.");
        }

        subCategory = createdSub.Data;
        // The created sub-category is registered in the plan so later sections sharing this
        // category reuse it instead of creating a second one.
        plan.SubCategories.Add(subCategory);

        return (subCategory, null);
    }

    /// <summary>
    /// Creates the product of a line, with the same price on every channel and the tax of the sheet.
    /// </summary>
    /// <param name="line">Line to create.</param>
    /// <param name="subCategory">Sub-category of the product.</param>
    /// <param name="tax">Tax of the sheet.</param>
    /// <returns>null in case of success, the error otherwise.</returns>
    private async Task<string> CreateAsync(MenuImportLine line, ProductSubCategory subCategory, Tax tax)
    {
        Product product = new()
        {
            ProductId = Guid.NewGuid(),
            ProductType = EProductType.Product,
            IsActive = true,
            Name = line.Name,
            ProductSubCategoryId = subCategory.ProductSubCategoryId,
            DefaultTaxId = tax.TaxId,
            CreateDate = DateTime.Now,
            xModifiedDate = DateTime.Now,
            ModifiedDate = DateTime.Now,
        };

        // The caller only creates retained lines, which carry a price; the value is set on all six
        // sales channels.
        ApplyPrice(product, line.Price.Value);
        ApplyDescription(product, line);

        ApiResult<Product> result = await _ProductApi.CreateProductApiAsync(new CreateProductRequest
        {
            ProductToCreate = product,
            WithProductSet = true,
            WithRecipe = false,
        });

        return result.IsSuccess ? null : result.ErrorMessage ?? "Produit non créé.";
    }

    /// <summary>
    /// Updates the price on every channel of the existing product.
    /// </summary>
    /// <param name="line">Line to update.</param>
    /// <returns>null in case of success, the error otherwise.</returns>
    private async Task<string> UpdateAsync(MenuImportLine line)
    {
        // The product is reloaded before saving so the update starts from the current stored state
        // rather than the copy read when the plan was built.
        ApiResult<Product> existing = await _ProductApi.GetProductApiAsync(line.ExistingProduct.ProductId);
        if (existing?.IsSuccess is not true || existing.Data is null)
        {
            return existing.ErrorMessage ?? "Produit indisponible.";
        }

        Product product = existing.Data;
        decimal price = line.Price.Value;

        // The price permission is observed only when at least one channel price actually changes;
        // an identical price on all six channels is written without it.
        if (new[] { product.StandardUnitSellPrice, product.HighUnitSellPrice, product.LowUnitSellPrice, product.UnitSellPrice3, product.UnitSellPrice4, product.UnitSellPrice5 }
            .Any(value => value != price))
        {
            _Services.ObservePermission(UserPermission.ProductTransfertConfiguration, true, "Product.MenuImportPrice");
        }

        ApplyPrice(product, price);
        ApplyDescription(product, line);

        ApiResult<Product> result = await _ProductApi.SaveProductApiAsync(product);
        return result.IsSuccess ? null : result.ErrorMessage ?? "Produit non enregistré.";
    }

    /// <summary>
    /// Sets the catalogue description taken from the sheet, if it has one.
    /// </summary>
    /// <param name="product">Product to update.</param>
    /// <param name="line">Line with the parsed description.</param>
    private static void ApplyDescription(Product product, MenuImportLine line)
    {
        // A line without a description keeps the product's current catalogue description instead
        // of clearing it.
        if (line.HasDescription)
        {
            product.CatalogDescription = line.Description;
        }
    }

    /// <summary>
    /// Sets the same price on every sales channel of the product.
    /// </summary>
    /// <param name="product">Product to update.</param>
    /// <param name="price">Price, TTC.</param>
    private static void ApplyPrice(Product product, decimal price)
    {
        product.StandardUnitSellPrice = price;
        product.HighUnitSellPrice = price;
        product.LowUnitSellPrice = price;
        product.UnitSellPrice3 = price;
        product.UnitSellPrice4 = price;
        product.UnitSellPrice5 = price;
    }
}
