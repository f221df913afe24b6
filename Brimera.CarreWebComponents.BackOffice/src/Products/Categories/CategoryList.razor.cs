/*
 * Backs a back-office screen that lists product categories and the subcategories of the one that
 * is selected, and creates or edits either kind of record. LoadAsync fills the shared lists and
 * keeps the selection across reloads. The add methods build a record with a free default name from
 * FreeName, save it, flag the change, then open its form dialog. Each edit waits for its dialog to
 * close and then reloads everything, so the lists show what was saved. _Loading, _LoadError and
 * _Busy drive what the page shows while work is in progress.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Categories;

[Authorize]
public partial class CategoryList
{
    /// <summary>
    /// Prefixes for default names: the first new category becomes "CATEGORIE 1", the next free one
    /// "CATEGORIE 2", and so on.
    /// </summary>
    private const string NewCategoryPrefix = "CATEGORIE";
    private const string NewSubCategoryPrefix = "SOUS-CATEGORIE";
    private const string NewBackColor = "Silver";
    private const string NewForeColor = "Black";

    /// <summary>
    /// Holds subcategories of every category; CurrentSubCategories filters it by the selected
    /// category on each access.
    /// </summary>
    private List<ProductCategory> _Categories = [];
    private List<ProductSubCategory> _AllSubCategories = [];
    private ProductCategory? _SelectedCategory;
    /// <summary>
    /// Starts true so the first render shows loading before OnInitializedAsync has finished.
    /// </summary>
    private bool _Loading = true;
    private bool _Busy;
    private string? _LoadError;

    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private BackOfficeChanges Changes { get; set; } = default!;
    [Inject] private ProductSubCategoryApiService SubCategoryApiService { get; set; } = default!;
    [Inject] private ProductCategoryApiService CategoryApiService { get; set; } = default!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    // Subcategories belonging to the selected category, ordered by name.
    private List<ProductSubCategory> CurrentSubCategories => _SelectedCategory == null
        ? []
        : (from s in _AllSubCategories where s.ProductCategoryId == _SelectedCategory.ProductCategoryId select s)
            .OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase).ToList();

    /// <summary>
    /// Escape and a click outside the dialog don't close the form, so it can only close through its
    /// own controls.
    /// </summary>
    private static DialogOptions FormOptions => new()
    {
        CloseOnEscapeKey = false, BackdropClick = false, NoHeader = true
    };

    protected override Task OnInitializedAsync() => LoadAsync();

    // Loads both lists. A failure blocks the screen with an error + Retry.
    private async Task LoadAsync()
    {
        _Loading = true;
        _LoadError = null;

        // Both requests start before either is awaited, so they run at the same time.
        var categories = CategoryApiService.GetProductCategoriesApiAsync();
        var subs = SubCategoryApiService.GetProductSubCategoriesApiAsync();
        await Task.WhenAll(categories, subs);

        // Reading Result doesn't block here because WhenAll has already completed both tasks.
        var categoryResult = categories.Result;
        var subResult = subs.Result;
        // Both calls must succeed with data; otherwise neither list is replaced and the error is
        // shown instead.
        if (categoryResult != null && categoryResult.IsSuccess && categoryResult.Data != null &&
            subResult != null && subResult.IsSuccess && subResult.Data != null)
        {
            // Categories flagged IsNone and the one named "AVEC / SANS" are hidden. The rest are
            // sorted by name, ignoring case, in the current culture.
            _Categories = categoryResult.Data
                .Where(c => c.IsNone == false && c.Name != "AVEC / SANS")
                .OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            _AllSubCategories = subResult.Data.ToList();
            // Reselects the category with the same id after a reload. If it is gone or nothing was
            // selected, the first category is used, or null when the list is empty.
            _SelectedCategory = _Categories.FirstOrDefault(c => c.ProductCategoryId == _SelectedCategory?.ProductCategoryId)
                                ?? _Categories.FirstOrDefault();
        }
        else
        {
            // Shows the category call's message, falling back to the subcategory call's message.
            _LoadError = ApiMessages.ForDisplay(categoryResult?.ErrorMessage)
                         ?? ApiMessages.ForDisplay(subResult?.ErrorMessage);
        }

        _Loading = false;
    }

    // The first "<prefix> n" not already among the given names.
    private static string FreeName(string prefix, IEnumerable<string> names)
    {
        // Null names are dropped, and names are trimmed and compared ignoring case. With
        // "CATEGORIE 1" and " categorie 2 " taken, n tries 1, then 2, and returns "CATEGORIE 3".
        // Gaps are reused: if only "CATEGORIE 2" exists, the result is "CATEGORIE 1".
        var used = names.OfType<string>().Select(n => n.Trim())
            .ToHashSet(StringComparer.CurrentCultureIgnoreCase);
        var n = 1;
        while (used.Contains($"{prefix} {n}")) n++;
        return $"{prefix} {n}";
    }

    // Creates a new category and opens it for editing.
    private async Task AddCategory()
    {
        _Busy = true;
        try
        {
            // Fetches a fresh list instead of using _Categories, so hidden categories also count
            // when picking a free name.
            var existing = await CategoryApiService.GetProductCategoriesApiAsync();
            if (existing.IsSuccess == false)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(existing.ErrorMessage)}", Severity.Error);
                return;
            }

            var category = new ProductCategory
            {
                ProductCategoryId = Guid.NewGuid(),
                Name = FreeName(NewCategoryPrefix, (existing.Data ?? []).Select(c => c.Name)),
                BackColor = NewBackColor,
                ForeColor = NewForeColor,
                xModifiedDate = DateTime.Now
            };

            var saved = await CategoryApiService.SaveProductCategoryApiAsync(category);
            if (saved.IsSuccess == false)
            {
                Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(saved.ErrorMessage)}", Severity.Error);
                return;
            }
            Changes.Mark(ETransferConfigDataFlag.Products, null);
            // Prefers the record the server returned, and falls back to the local one.
            _SelectedCategory = saved.Data ?? category;
        }
        finally
        {
            // Clears _Busy on every path, early returns included, before the dialog opens.
            _Busy = false;
        }

        // Only reached after a successful save, because each failure branch returns.
        await EditCategory(_SelectedCategory);
    }

    private async Task EditCategory(ProductCategory category)
    {
        var dialog = await DialogService.ShowAsync<CategoryFormDialog>(category.Name,
            new DialogParameters<CategoryFormDialog> { { x => x.Category, category } }, FormOptions);
        // Waits for the dialog to close, whatever its result, before reloading.
        await dialog.Result;
        await LoadAsync();
    }

    private async Task AddSubCategory()
    {
        var category = _SelectedCategory;
        if (category == null)
        {
            return;
        }

        var subCategory = new ProductSubCategory
        {
            ProductSubCategoryId = Guid.NewGuid(),
            ProductCategoryId = category.ProductCategoryId,
            Name = FreeName(NewSubCategoryPrefix, CurrentSubCategories.Select(s => s.Name)),
            BackColor = NewBackColor,
            ForeColor = NewForeColor,
            xModifiedDate = DateTime.Now
        };

        _Busy = true;
        var saved = await SubCategoryApiService.SaveProductSubCategoryApiAsync(subCategory);
        _Busy = false;
        if (saved.IsSuccess == false)
        {
            Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(saved.ErrorMessage)}", Severity.Error);
            return;
        }
        Changes.Mark(ETransferConfigDataFlag.Products, null);

        await EditSubCategory(saved.Data ?? subCategory);
    }

    private async Task EditSubCategory(ProductSubCategory subCategory)
    {
        var parameters = new DialogParameters<SubCategoryFormDialog>
        {
            { x => x.SubCategory, subCategory },
            { x => x.CategoryName, _Categories.FirstOrDefault(c => c.ProductCategoryId == subCategory.ProductCategoryId)?.Name ?? string.Empty }
        };
        var dialog = await DialogService.ShowAsync<SubCategoryFormDialog>(subCategory.Name, parameters, FormOptions);
        await dialog.Result;
        await LoadAsync();
    }
}
