/*
 * Lets a back-office user pick one product line from the catalogue, filtered by category,
 * sub-category and keyword. AskAsync opens the dialog and unwraps its result. OnInitializedAsync
 * loads the lines once, keeping only those of the Product type sorted by name, or stores a
 * displayable error. Filtered recomputes the visible list from the loaded lines and current
 * criteria on every read, and SelectCategoryAsync changes the category criteria through a nested
 * dialog.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

/// <summary>
/// Dialog de sélection d'une ligne de produit : recherche
/// multicritère (catégorie, sous-catégorie, mot-clé).
/// </summary>
[Authorize]
public partial class EntryProductDialog
{
    [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }

    /// <summary>Ouvre le dialog et retourne la ligne produit choisie, null si annulé.</summary>
    public static async Task<ProductLine?> AskAsync(IDialogService dialogService, string title)
    {
        var dialog = await dialogService.ShowAsync<EntryProductDialog>(title, new DialogOptions
        {
            MaxWidth = MaxWidth.ExtraLarge,
            FullWidth = true,
        });
        var result = await dialog.Result;
        // A null or cancelled result gives null, and so does Data that is not a ProductLine,
        // through the as cast.
        return result?.Canceled == false ? result.Data as ProductLine : null;
    }

    private List<ProductLine> _Products = new();
    private bool _Loading = true;

    private ProductLine? _Selected;
    private string? _Category;
    private string? _SubCategory;
    private string? _Keyword;
    private string? _LoadError;

    private List<ProductLine> Filtered => ProductLineFilter.Apply(_Products, _Category, _SubCategory, _Keyword);

    protected override async Task OnInitializedAsync()
    {
        var result = await ProductApiService.GetProductLinesApiAsync(new ProductFilters());
        if (result.IsSuccess)
            _Products = (result.Data?.ProductLines ?? Array.Empty<ProductLine>())
                .Where(p => p.ProductType == EProductType.Product)
                .OrderBy(p => p.Name)
                .ToList();
        else
            _LoadError = ApiMessages.ForDisplay(result.ErrorMessage);
        // Cleared on both success and failure, so loading ends whatever the API outcome.
        _Loading = false;
    }

    private async Task SelectCategoryAsync()
    {
        var parameters = new DialogParameters<SelectCategoryDialog>
        {
            { x => x.InitialCategoryName, _Category },
            { x => x.InitialSubCategoryName, _SubCategory },
            { x => x.IsSubCategoryRequired, false }, // une catégorie seule suffit pour filtrer
        };
        var dialog = await DialogService.ShowAsync<SelectCategoryDialog>(L["SelectCategory"], parameters);
        var result = await dialog.Result;
        // Only a confirmed result carrying a tuple with a non-null category changes the filters;
        // otherwise both criteria stay as they were.
        if (result?.Canceled == false && result.Data is ValueTuple<ProductCategory?, ProductSubCategory?> pair && pair.Item1 != null)
        {
            _Category = pair.Item1.Name;
            // Set to null when no sub-category was chosen, so an earlier sub-category does not
            // stay paired with a new category.
            _SubCategory = pair.Item2?.Name;
        }
    }
}
