/*
 * Loads one product and its lookup data from an IProductFormSource and turns taxes, categories and
 * subcategories into Value/Label Choice arrays for the back-office product form. The selection
 * methods then write the chosen code, id or name back into Product. The current category is known
 * only by its name: SelectedCategoryId maps ProductCategoryName back to an id, and
 * RefreshSubCategories filters the cached full subcategory list by that id. Before LoadAsync
 * succeeds, every list is empty, so the selections find nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;

namespace SelvoLio.Views.BlazorShared;

/// <summary>Modèle d'affichage du formulaire produit backoffice. Les choix de TVA et de catégorie sont mis en forme côté client.</summary>
public sealed class ProductFormModel(IProductFormSource source)
{
    private readonly IProductFormSource _Source = source;

    /// <summary>Message d'erreur du dernier chargement.</summary>
    public string? Error { get; private set; }

    public Product Product { get; private set; } = new();
    public Choice[] Taxes { get; private set; } = [];
    public Choice[] Categories { get; private set; } = [];
    public Choice[] SubCategories { get; private set; } = [];
    public PricingOptions PricingOptions { get; private set; } = new();

    public static Choice[] PropertyTypes { get; } =
    [
        new Choice("701", "Produit"),
        new Choice("707", "Marchandise"),
        new Choice("706", "Service")
    ];

    /// <summary>Suite des horodatages du chargement.</summary>
    public string Timings => _Source.Timings;

    public async Task<bool> LoadAsync(Guid? productId)
    {
        // Clearing first stops a successful reload from still showing the previous failure
        // message.
        Error = null;
        try
        {
            return await LoadCoreAsync(productId);
        }
        catch (Exception ex)
        {
            // An exception in any step becomes text such as "InvalidOperationException : message"
            // instead of reaching the page.
            Error = $"{ex.GetType().Name} : {ex.Message}";
            return false;
        }
    }

    private async Task<bool> LoadCoreAsync(Guid? productId)
    {
        Product? product = await _Source.GetProductAsync(productId);
        if (product is null)
        {
            // The source's own error is preferred, and the generic message is used only when the
            // source gives none.
            Error = _Source.LastError ?? "Aucun produit à afficher.";
            return false;
        }

        // Product is replaced before the lists load, so a later exception leaves the new product
        // with the old lists.
        Product = product;

        // The leading empty-code "Vente" choice stands for no tax code, and SelectTax maps it back
        // to an empty TaxCode.
        List<Choice> taxes = [new Choice(string.Empty, "Vente")];
        Tax[] rawTaxes = await _Source.GetTaxesAsync();
        // With P2, a tax Value of 0.2 is shown as 20.00 percent in the current culture's format.
        taxes.AddRange(rawTaxes.Select(t => new Choice(t.Code, $"{t.Name} : {t.Value:P2}")));
        Taxes = taxes.ToArray();

        ProductCategory[] categories = await _Source.GetCategoriesAsync();
        Categories = categories.OrderBy(c => c.Name).Select(c => new Choice(c.ProductCategoryId.ToString(), c.Name)).ToArray();
        // The full list is kept so that later category changes can filter it without another call
        // to the source.
        _AllSubCategories = await _Source.GetSubCategoriesAsync();
        RefreshSubCategories();

        PricingOptions = await _Source.GetPricingOptionsAsync();
        return true;
    }

    /// <summary>Sélectionne la TVA ; un code inconnu ou vide laisse le produit sans code de taxe.</summary>
    public void SelectTax(string code)
    {
        Choice? tax = Taxes.FirstOrDefault(t => t.Value == code);
        // An unknown code and the empty "Vente" choice both give an empty TaxCode.
        Product.TaxCode = tax is null || tax.Value.Length == 0 ? string.Empty : tax.Value;
    }

    /// <summary>Taux de TVA affiché, ou « Vente » sans code de taxe sélectionné.</summary>
    public string DisplayTaxRate => string.IsNullOrEmpty(Product.TaxCode)
        ? "Vente"
        : (Product.TaxRate ?? 0).ToString("P2");

    public void SelectCategory(string categoryId)
    {
        // Only the name is stored, so an unknown id gives an empty name and then no subcategories.
        Product.ProductCategoryName = Categories.FirstOrDefault(c => c.Value == categoryId)?.Label ?? string.Empty;
        RefreshSubCategories();
        // Changing category selects its first subcategory; with none, the subcategory is
        // cleared.
        if (SubCategories.Length == 0)
        {
            Product.ProductSubCategoryId = Guid.Empty;
            Product.ProductSubCategoryName = string.Empty;
        }
        // With no subcategories, FirstOrDefault yields null and SelectSubCategory returns without
        // changes, which is why the clearing above is needed.
        SelectSubCategory(SubCategories.FirstOrDefault()?.Value);
    }

    public void SelectSubCategory(string? subCategoryId)
    {
        // A null or non-GUID id leaves the current subcategory as it is.
        if (!Guid.TryParse(subCategoryId, out Guid id))
            return;

        Product.ProductSubCategoryId = id;
        Product.ProductSubCategoryName = SubCategories.FirstOrDefault(s => s.Value == subCategoryId)?.Label ?? string.Empty;
    }

    /// <summary>
    /// The lookup matches by label, so two categories with the same name resolve to the first one
    /// in name order.
    /// </summary>
    public string SelectedCategoryId => Categories.FirstOrDefault(c => c.Label == Product.ProductCategoryName)?.Value ?? string.Empty;

    private void RefreshSubCategories()
    {
        // A missing or unmatched category name gives an empty subcategory list.
        if (!Guid.TryParse(SelectedCategoryId, out Guid categoryId))
        {
            SubCategories = [];
            return;
        }

        SubCategories = _AllSubCategories
            .Where(s => s.ProductCategoryId == categoryId)
            .OrderBy(s => s.Name)
            .Select(s => new Choice(s.ProductSubCategoryId.ToString(), s.Name))
            .ToArray();
    }

    private ProductSubCategory[] _AllSubCategories = [];

    /// <summary>
    /// Value holds the code or GUID string that is compared on selection, and Label is the text
    /// shown.
    /// </summary>
    public sealed record Choice(string Value, string Label);
}
