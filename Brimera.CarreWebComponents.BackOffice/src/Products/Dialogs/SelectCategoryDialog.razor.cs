/*
 * Lets a user pick a product category and then one of its subcategories in a MudBlazor dialog, and
 * returns the pair as the dialog result. On initialization it loads categories and subcategories
 * at the same time and moves the "none" category to the front. It then preselects a category and
 * subcategory from the parameters, in priority order. Search text filters both lists. Choosing a
 * category clears the subcategory search and selects that category's alphabetically first
 * subcategory. Submit closes the dialog with a (category, subcategory) tuple, or shows a warning
 * and stays open when a subcategory is required but missing.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

[Authorize]
public partial class SelectCategoryDialog
{
    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private ProductSubCategoryApiService SubCategoryApiService { get; set; }

    [Inject]
    private ProductCategoryApiService CategoryApiService { get; set; }

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; }

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string InitialCategoryName { get; set; }

    [Parameter]
    public string InitialSubCategoryName { get; set; }

    [Parameter]
    public Guid? InitialSubCategoryId { get; set; }

    /// <summary>
    /// When false, Submit may close the dialog with a null subcategory.
    /// </summary>
    [Parameter]
    public bool IsSubCategoryRequired { get; set; } = true;

    private bool _Loading = true;
    private List<ProductCategory> _Categories = new();
    private List<ProductSubCategory> _AllSubCategories = new();
    
    private string _CategorySearch = string.Empty;
    private string _SubCategorySearch = string.Empty;

    private ProductCategory? _SelectedCategory;
    private ProductSubCategory? _SelectedSubCategory;

    /// <summary>
    /// The search is a case-insensitive substring match; a blank or whitespace search returns the
    /// loaded list itself rather than a filtered copy.
    /// </summary>
    private List<ProductCategory> FilteredCategories =>
        string.IsNullOrWhiteSpace(_CategorySearch)
            ? _Categories
            : _Categories.Where(c => c.Name.Contains(_CategorySearch, StringComparison.OrdinalIgnoreCase)).ToList();

    private List<ProductSubCategory> FilteredSubCategories
    {
        get
        {
            // Subcategories are filtered by the selected category's id, then by search text, then
            // sorted by name, so the first entry matches what initialization and SelectCategory
            // auto-select.
            if (_SelectedCategory == null) return new List<ProductSubCategory>();
            var query = _AllSubCategories.Where(s => s.ProductCategoryId == _SelectedCategory.ProductCategoryId);
            if (!string.IsNullOrWhiteSpace(_SubCategorySearch))
            {
                query = query.Where(s => s.Name.Contains(_SubCategorySearch, StringComparison.OrdinalIgnoreCase));
            }
            return query.OrderBy(s => s.Name).ToList();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        _Loading = true;
        try
        {
            var catTask = CategoryApiService.GetProductCategoriesApiAsync();
            var subCatTask = SubCategoryApiService.GetProductSubCategoriesApiAsync();

            // Both requests run at the same time; the later awaits only unwrap results that are
            // already complete. If either request throws, the catch block reports the error.
            await Task.WhenAll(catTask, subCatTask);

            var catResult = await catTask;
            var subCatResult = await subCatTask;

            // An unsuccessful result or null data leaves the list empty without a message; only
            // exceptions raise the error snackbar.
            if (catResult.IsSuccess && catResult.Data != null)
            {
                _Categories = catResult.Data.ToList();
                // Putting the IsNone category at index 0 makes it the default when no parameter
                // preselects a category.
                var noneCat = _Categories.FirstOrDefault(c => c.IsNone);
                if (noneCat != null)
                {
                    _Categories.Remove(noneCat);
                    _Categories.Insert(0, noneCat);
                }
            }

            if (subCatResult.IsSuccess && subCatResult.Data != null)
            {
                _AllSubCategories = subCatResult.Data.ToList();
            }

            // Defensive fallback injection
            if (_Categories.Count == 0)
            {
                // With no categories loaded, a none category and a matching subcategory are added
                // so the preselection below has a pair to pick.
                var noneCategory = new ProductCategory
                {
                    ProductCategoryId = ProductCategory.NoProductCategoryId,
                    Name = ProductCategory.NoProductCategoryName
                };
                var noneSub = new ProductSubCategory
                {
                    ProductSubCategoryId = ProductSubCategory.NoProductSubCategoryId,
                    ProductCategoryId = ProductCategory.NoProductCategoryId,
                    Name = "AUCUNE"
                };
                _Categories.Add(noneCategory);
                _AllSubCategories.Add(noneSub);
            }

            // Preselect logic
            if (InitialSubCategoryId.HasValue && InitialSubCategoryId.Value != Guid.Empty)
            {
                // Priority: the subcategory id, which also fixes the category; then the category
                // name; then the first category. After that comes the subcategory name within that
                // category, then its alphabetically first subcategory. Example: an unknown id with
                // InitialCategoryName "drinks" selects the category named "Drinks" under a
                // case-insensitive match.
                var initialSub = _AllSubCategories.FirstOrDefault(s => s.ProductSubCategoryId == InitialSubCategoryId.Value);
                if (initialSub != null)
                {
                    _SelectedSubCategory = initialSub;
                    // If the owning category is not in the list, this stays null, and the
                    // fallbacks below choose a category while the found subcategory is kept.
                    _SelectedCategory = _Categories.FirstOrDefault(c => c.ProductCategoryId == initialSub.ProductCategoryId);
                }
            }

            if (_SelectedCategory == null && !string.IsNullOrWhiteSpace(InitialCategoryName))
            {
                _SelectedCategory = _Categories.FirstOrDefault(c => c.Name.Equals(InitialCategoryName, StringComparison.OrdinalIgnoreCase));
            }

            if (_SelectedCategory == null && _Categories.Count > 0)
            {
                _SelectedCategory = _Categories[0];
            }

            if (_SelectedSubCategory == null && !string.IsNullOrWhiteSpace(InitialSubCategoryName) && _SelectedCategory != null)
            {
                _SelectedSubCategory = _AllSubCategories.FirstOrDefault(s => 
                    s.ProductCategoryId == _SelectedCategory.ProductCategoryId && 
                    s.Name.Equals(InitialSubCategoryName, StringComparison.OrdinalIgnoreCase));
            }

            if (_SelectedSubCategory == null && _SelectedCategory != null)
            {
                var firstSub = _AllSubCategories
                    .Where(s => s.ProductCategoryId == _SelectedCategory.ProductCategoryId)
                    .OrderBy(s => s.Name)
                    .ToList();
                if (firstSub.Count > 0)
                {
                    _SelectedSubCategory = firstSub[0];
                }
            }
        }
        catch (Exception ex)
        {
            // Lists that loaded before the exception stay in place; the localized message includes
            // the exception text.
            Snackbar.Add(L["CategoriesLoadError", ex.Message], Severity.Error);
        }
        finally
        {
            // Clearing the flag here ends the loading state even after an error.
            _Loading = false;
        }
    }

    private void SelectCategory(ProductCategory category)
    {
        _SelectedCategory = category;
        // The search is cleared so the new category's subcategories are all visible. The
        // auto-selected subcategory is null when the category has none.
        _SubCategorySearch = string.Empty;
        
        // Auto-select first visible subcategory
        var firstSub = _AllSubCategories
            .Where(s => s.ProductCategoryId == category.ProductCategoryId)
            .OrderBy(s => s.Name)
            .ToList();
        
        _SelectedSubCategory = firstSub.FirstOrDefault();
    }

    private void SelectSubCategory(ProductSubCategory subCategory)
    {
        _SelectedSubCategory = subCategory;
    }

    private void Submit(ProductSubCategory? targetSub)
    {
        // A subcategory passed in directly takes precedence over the current selection.
        var sub = targetSub ?? _SelectedSubCategory;
        
        if (IsSubCategoryRequired && sub == null)
        {
            Snackbar.Add(L["SubCategoryRequired"], Severity.Warning);
            return;
        }

        // The category is looked up from the subcategory only when none is selected; if neither is
        // set, both tuple members are null.
        var cat = _SelectedCategory ?? (sub != null ? _Categories.FirstOrDefault(c => c.ProductCategoryId == sub.ProductCategoryId) : null);
        
        MudDialog.Close(DialogResult.Ok((cat, sub)));
    }

    private void Cancel()
    {
        // Closes the dialog with a canceled result and no data.
        MudDialog.Cancel();
    }
}
