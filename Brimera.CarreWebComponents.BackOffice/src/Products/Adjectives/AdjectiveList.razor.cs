/*
 * Shows product adjectives grouped by category, where a category exists only as the Category text
 * of its values, and lets the user add, rename, delete and translate them. LoadAsync fetches the
 * full list and derives the sorted category list, and every edit action reloads through it after
 * saving. Duplicate checks re-read the API each time, so they do not rely on the cached list.
 * Saves and deletes go through the adjective API and mark the Products data as changed. Renaming a
 * category also updates the translations blob and the comma-separated category fields of products.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.Services;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Adjectives;

/// <summary>
/// Adjectifs de produits : chaque catégorie est un bandeau cliquable qui
/// sélectionne la liste de ses valeurs. Actions : ajouter, renommer, trier,
/// traduire, supprimer.
/// </summary>
[Authorize]
public partial class AdjectiveList : ComponentBase
{
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string CreateIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
    private const string FolderNewIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 6h-8l-2-2H4c-1.11 0-1.99.89-1.99 2L2 18c0 1.11.89 2 2 2h16c1.11 0 2-.89 2-2V8c0-1.11-.89-2-2-2zm-1 8h-3v3h-2v-3h-3v-2h3V9h2v3h3v2z\"/>";
    private const string RenameIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18.41 5.8L17.2 4.59c-.78-.78-2.05-.78-2.83 0l-2.68 2.68L3 15.96V20h4.04l8.74-8.74 2.63-2.63c.79-.78.79-2.05 0-2.83zM6.21 18H5v-1.21l8.66-8.66 1.21 1.21L6.21 18zM11 20l4-4h6v4H11z\"/>";
    private const string SortByNameIcon = "<path d=\"M0 0h24v24H0V0zm0 0h24v24H0V0zm.75.75h22.5v22.5H.75z\" fill=\"none\"/><path d=\"M14.94 4.66h-4.72l2.36-2.36zm-4.69 14.71h4.66l-2.33 2.33zM6.1 6.27L1.6 17.73h1.84l.92-2.45h5.11l.92 2.45h1.84L7.74 6.27H6.1zm-1.13 7.37l1.94-5.18 1.94 5.18H4.97zm10.76 2.5h6.12v1.59h-8.53v-1.29l5.92-8.56h-5.88v-1.6h8.3v1.26l-5.93 8.6z\"/>";
    private const string TranslationsIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12.87 15.07l-2.54-2.51.03-.03c1.74-1.94 2.98-4.17 3.71-6.53H17V4h-7V2H8v2H1v1.99h11.17C11.5 7.92 10.44 9.75 9 11.35 8.07 10.32 7.3 9.19 6.69 8h-2c.73 1.63 1.73 3.17 2.98 4.56l-5.09 5.02L4 19l5-5 3.11 3.11.76-2.04zM18.5 10h-2L12 22h2l1.12-3h4.75L21 22h2l-4.5-12zm-2.62 7l1.62-4.33L19.12 17h-3.24z\"/>";
    private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string EmptyIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M17.63 5.84C17.27 5.33 16.67 5 16 5L5 5.01C3.9 5.01 3 5.9 3 7v10c0 1.1.9 1.99 2 1.99L16 19c.67 0 1.27-.33 1.63-.84L22 12l-4.37-6.16zM16 17H5V7h11l3.55 5L16 17z\"/>";

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = default!;

    [Inject]
    private BackOfficeChanges Changes { get; set; } = default!;

    [Inject]
    private BlobDataApiService BlobDataApiService { get; set; } = default!;

    [Inject]
    private ProductApiService ProductApiService { get; set; } = default!;

    [Inject]
    private ProductAdjectiveApiService AdjectiveApiService { get; set; } = default!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Every adjective from the last successful load, across all categories; the categories list
    /// and the displayed values are both derived from it.
    /// </summary>
    private List<Adjective> _Adjectives = new();
    private List<string> _Categories = new();
    private string? _SelectedCategory;
    /// <summary>
    /// Values checked in the displayed category. It is replaced with a new set on each load and
    /// each category change, so it never holds objects from an earlier load.
    /// </summary>
    private HashSet<Adjective> _Selected = new();

    /// <summary>
    /// Starts true so that the first render, before LoadAsync finishes, shows the loading state.
    /// </summary>
    private bool _Loading = true;
    private bool _SortedByName;
    private bool _Busy;
    private string? _LoadError;

    /// <summary>
    /// Rebuilt on every read by matching Category with exact, case-sensitive equality against the
    /// selected category. If no category exists, the selection is null and the values whose
    /// Category is null match. Without the name sort, the order is the API's order.
    /// </summary>
    private List<Adjective> CurrentAdjectives
    {
        get
        {
            var list = _Adjectives.Where(a => a.Category == _SelectedCategory);
            if (_SortedByName)
            {
                list = list.OrderBy(a => a.Name);
            }
            return list.ToList();
        }
    }

    protected override Task OnInitializedAsync() => LoadAsync();

    private void Toggle(Adjective adjective, bool selected)
    {
        if (selected)
        {
            _Selected.Add(adjective);
        }
        else
        {
            _Selected.Remove(adjective);
        }
    }

    /// <summary>
    /// Charge la collection depuis l'API et choisit la catégorie affichée.
    /// </summary>
    private async Task LoadAsync()
    {
        // The selection is dropped before the await, because after a reload the checked objects
        // would no longer be the ones in the list.
        _Loading = true;
        _LoadError = null;
        _Selected = new HashSet<Adjective>();

        ApiResult<Adjective[]?> result = await AdjectiveApiService.GetProductAdjectivesApiAsync();
        if (result is { IsSuccess: true, Data: not null })
        {
            _Adjectives = result.Data.ToList();
            // Empty and null categories are left out, and duplicates are removed with exact
            // comparison. For example, "Taille", "Couleur", "Taille" and "" give ["Couleur",
            // "Taille"].
            _Categories = _Adjectives.Select(a => a.Category)
                                     .Where(c => !string.IsNullOrEmpty(c))
                                     .Distinct()
                                     .OrderBy(c => c)
                                     .ToList();

            // The current category is kept if it still exists after the reload. Otherwise the
            // first category is chosen, or null when there are none.
            if (_SelectedCategory == null || !_Categories.Contains(_SelectedCategory))
            {
                _SelectedCategory = _Categories.FirstOrDefault();
            }
        }
        else
        {
            // On failure the previous adjectives and categories stay in place, and only the error
            // text is set.
            _LoadError = ApiMessages.ForDisplay(result.ErrorMessage);
        }

        _Loading = false;
    }

    /// <summary>
    /// Sélectionne la catégorie affichée. Le changement réinitialise la
    /// sélection des valeurs et le tri.
    /// </summary>
    private void SelectCategory(string? category)
    {
        // A null category is ignored, so the current selection, checked values and sort are kept.
        if (category == null)
        {
            return;
        }

        _SelectedCategory = category;
        _Selected = new HashSet<Adjective>();
        _SortedByName = false;
    }

    /// <summary>
    /// Enregistre l'objet et marque le flux Produits comme modifié.
    /// Retourne false si l'API a refusé.
    /// </summary>
    private async Task<bool> SaveAdjectiveAsync(Adjective adjective)
    {
        ApiResult<Adjective> result = await AdjectiveApiService.SaveProductAdjectiveApiAsync(adjective);
        if (!result.IsSuccess)
        {
            Snackbar.Add($"{adjective.Name} : {ApiMessages.ForDisplay(result.ErrorMessage)}",
                         Severity.Error);
            return false;
        }

        // Products are marked as changed only after a successful save, so a refused save leaves
        // the change flag untouched.
        Changes.Mark(ETransferConfigDataFlag.Products);
        return true;
    }

    /// <summary>
    /// Vérifie si une valeur existe déjà (catégorie + valeur, sans distinction
    /// de casse, sauf l'objet édité).
    /// Si <paramref name="name"/> vaut <see langword="null"/>, seule la
    /// catégorie est testée.
    /// </summary>
    private async Task<bool> IsTakenAsync(string category, string? name, Guid exceptId)
    {
        // The list is re-read instead of using _Adjectives, so values saved elsewhere since the
        // last load also count. If the read fails, the value is reported as taken, and every
        // caller then stops.
        ApiResult<Adjective[]?> check = await AdjectiveApiService.GetProductAdjectivesApiAsync();
        if (!check.IsSuccess)
        {
            Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(check.ErrorMessage)}", Severity.Error);
            return true;
        }

        // Stored values are trimmed before comparing, but the arguments are not, so callers pass
        // trimmed text. For example, a stored " rouge " in "Couleur" blocks "Rouge" in "couleur"
        // unless its id is exceptId.
        bool taken = (check.Data ?? Array.Empty<Adjective>()).Any(a => a.AdjectiveId != exceptId
            && string.Equals(a.Category?.Trim(), category, StringComparison.CurrentCultureIgnoreCase)
            && (name == null || string.Equals(a.Name?.Trim(), name, StringComparison.CurrentCultureIgnoreCase)));
        if (taken)
        {
            Snackbar.Add(name == null ? L["AdjectiveCategoryExists", category]
                                      : L["AdjectiveExists", name],
                         Severity.Warning);
        }

        return taken;
    }

    /// <summary>
    /// Nouvelle catégorie : un premier objet reçoit la valeur « VALEUR 1 »,
    /// une catégorie n'existant que par ses valeurs. Elle devient la catégorie
    /// affichée.
    /// </summary>
    private async Task AddCategory()
    {
        // The prompt starts empty. A cancelled dialog returns null, which ends as an invalid name
        // below.
        string? entered = await TextPromptDialog.AskAsync(DialogService, L["AddAdjectiveCategory"],
                                                          L["EnterCategoryName"], "");
        string? categoryName = entered?.Trim();

        bool isValid = !string.IsNullOrEmpty(categoryName);
        if (isValid)
        {
            // Passing a null name checks only the category, and Guid.Empty excludes no existing
            // object.
            isValid = !await IsTakenAsync(categoryName!, null, Guid.Empty);
        }
        if (!isValid)
        {
            return;
        }

        // A category cannot be stored without a value, so a first value with a fixed name is
        // created along with it.
        var first = new Adjective
        {
            AdjectiveId = Guid.NewGuid(),
            Category = categoryName!,
            Name = "VALEUR 1",
            xModifiedDate = DateTime.Now
        };

        if (!await SaveAdjectiveAsync(first))
        {
            return;
        }

        // The new category is selected before the reload. LoadAsync keeps it because the saved
        // value now makes it appear in the list.
        _SelectedCategory = categoryName;
        await LoadAsync();
    }

    /// <summary>
    /// Nouvelle valeur dans la catégorie sélectionnée.
    /// </summary>
    private async Task AddAdjective()
    {
        // With no category selected there is no category to add the value to.
        if (_SelectedCategory == null)
        {
            return;
        }

        string? entered = await TextPromptDialog.AskAsync(DialogService, _SelectedCategory,
                                                          L["EnterAdjectiveName"], "");
        string? name = entered?.Trim();

        bool isValid = !string.IsNullOrEmpty(name);
        if (isValid)
        {
            isValid = !await IsTakenAsync(_SelectedCategory!, name, Guid.Empty);
        }
        if (!isValid)
        {
            return;
        }

        var adjective = new Adjective
        {
            AdjectiveId = Guid.NewGuid(),
            Category = _SelectedCategory!,
            Name = name!,
            xModifiedDate = DateTime.Now
        };

        if (await SaveAdjectiveAsync(adjective))
        {
            await LoadAsync();
        }
    }

    /// <summary>
    /// Renomme l'objet cliqué — la nouvelle valeur est rejetée si elle existe
    /// déjà dans la catégorie.
    /// </summary>
    private async Task RenameAdjective(Adjective adjective)
    {
        string? entered = await TextPromptDialog.AskAsync(DialogService, adjective.Name,
                                                          L["EnterAdjectiveName"], adjective.Name);
        string? name = entered?.Trim();

        // An unchanged name is rejected. A change of case only, such as "rouge" to "Rouge", passes
        // this test, and the duplicate check excludes the object's own id, so it is allowed.
        bool isViable = !string.IsNullOrEmpty(name) && name != adjective.Name;
        if (isViable)
        {
            isViable = !await IsTakenAsync(adjective.Category ?? string.Empty, name, adjective.AdjectiveId);
        }
        if (!isViable)
        {
            return;
        }

        // The copy is made by a serialize and deserialize round trip, so the loaded object keeps
        // its old name if the save is refused.
        var updated = ObjectHelper.DeserializeObject<Adjective>(ObjectHelper.SerializeObject(adjective)!);
        updated.Name = name!;

        if (await SaveAdjectiveAsync(updated))
        {
            await LoadAsync();
        }
    }

    /// <summary>
    /// Renomme la catégorie affichée : chaque valeur est enregistrée avec la
    /// nouvelle catégorie, puis les traductions et les produits qui citent
    /// l'ancienne catégorie sont mis à jour.
    /// </summary>
    private async Task RenameCategory()
    {
        string? oldName = _SelectedCategory;
        if (oldName == null)
        {
            return;
        }

        string? entered = await TextPromptDialog.AskAsync(DialogService, oldName,
                                                          L["EnterCategoryName"], oldName);
        string? newName = entered?.Trim();
        // An empty entry, a cancelled dialog or an unchanged name does nothing.
        if (string.IsNullOrEmpty(newName) || newName == oldName)
        {
            return;
        }
        // A change of case only skips the duplicate check, which would otherwise find the
        // category's own values and block the rename.
        if (!string.Equals(newName, oldName, StringComparison.CurrentCultureIgnoreCase)
            && await IsTakenAsync(newName, null, Guid.Empty))
        {
            return;
        }

        _Busy = true;
        try
        {
            // The loop works on a snapshot of the category's values. It stops at the first refused
            // save, and values already saved keep the new category. The finally block still
            // reloads the list.
            foreach (Adjective adjective in _Adjectives.Where(a => a.Category == oldName).ToList())
            {
                var updated = ObjectHelper.DeserializeObject<Adjective>(ObjectHelper.SerializeObject(adjective)!);
                updated.Category = newName;
                if (!await SaveAdjectiveAsync(updated))
                {
                    return;
                }
            }

            // These run only after every value was saved. Their errors are shown in the snackbar
            // but do not stop the rename.
            await RenameCategoryInStoreAsync(oldName, newName);
            await RenameCategoryOnProductsAsync(oldName, newName);

            // The new name is selected before the reload in finally, so LoadAsync keeps it. After
            // an early return the old name stays selected.
            _SelectedCategory = newName;
        }
        finally
        {
            _Busy = false;
            await LoadAsync();
        }
    }

    /// <summary>
    /// Renomme la catégorie dans le magasin des traductions et y enregistre
    /// le nouveau nom comme libellé français.
    /// </summary>
    private async Task RenameCategoryInStoreAsync(string oldName, string newName)
    {
        // Translations for all categories are stored in one blob, which is read here, modified and
        // saved back whole.
        ApiResult<BlobData?> result = await BlobDataApiService.GetBlobDataApiAsync("AdjectiveTranslations");
        if (!result.IsSuccess)
        {
            Snackbar.Add($"{L["TranslationsLoadError"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}",
                         Severity.Warning);
            return;
        }

        NameTranslationStore store = AdjectiveTranslationService.FromBlobData(result.Data);
        store.RenameCategory(oldName, newName);
        // After the rename, the French label of the category is set to the new name, replacing any
        // earlier French text.
        store.GetOrCreateCategory(newName)["FR"] = newName;

        ApiResult<BlobData?> saveResult = await BlobDataApiService.SaveBlobDataApiAsync(AdjectiveTranslationService.ToBlobData(store));
        if (!saveResult.IsSuccess)
        {
            Snackbar.Add($"{L["TranslationsSaveError"]} : {ApiMessages.ForDisplay(saveResult.ErrorMessage)}",
                         Severity.Warning);
        }
    }

    /// <summary>
    /// Propage le renommage de catégorie sur les produits : seuls les produits
    /// qui citent l'ancienne catégorie sont relus et enregistrés.
    /// </summary>
    private async Task RenameCategoryOnProductsAsync(string oldName, string newName)
    {
        // The product lines come from an empty filter. Only the lines whose fields cite the old
        // category are then read and saved in full.
        ApiResult<ProductLineResult?> listResult = await ProductApiService.GetProductLinesApiAsync(new ProductFilters());

        if (listResult is not { IsSuccess: true, Data.ProductLines: not null })
        {
            Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(listResult.ErrorMessage)}",
                         Severity.Error);
            return;
        }

        // Each of the three category fields can hold a comma-separated list, so membership is
        // tested with Cites and not with equality.
        foreach (ProductLine line in listResult.Data.ProductLines.Where(l => Cites(l.AdjectiveCategory, oldName)
                                                                             || Cites(l.AdjectiveCategory2, oldName)
                                                                             || Cites(l.AdjectiveCategory3, oldName)))
        {
            ApiResult<Product?> productResult = await ProductApiService.GetProductApiAsync(line.ProductId);
            if (productResult is { IsSuccess: true, Data: not null })
            {
                // All three fields are rewritten, and Replace leaves fields that do not cite the
                // old name unchanged in content.
                productResult.Data.AdjectiveCategory  = Replace(productResult.Data.AdjectiveCategory,  oldName, newName);
                productResult.Data.AdjectiveCategory2 = Replace(productResult.Data.AdjectiveCategory2, oldName, newName);
                productResult.Data.AdjectiveCategory3 = Replace(productResult.Data.AdjectiveCategory3, oldName, newName);

                ApiResult<Product?> saved = await ProductApiService.SaveProductApiAsync(productResult.Data);
                if (saved.IsSuccess)
                {
                    Changes.Mark(ETransferConfigDataFlag.Products);
                }
                else
                {
                    Snackbar.Add($"{productResult.Data.Name} : {ApiMessages.ForDisplay(saved.ErrorMessage)}",
                                 Severity.Error);
                }
            }
        }
    }

    /// <summary>
    /// Matches a name in a comma-separated list without regard to case or spacing around it. For
    /// example, "Couleur, Taille" cites "taille", but "Couleurs" does not cite "Couleur".
    /// </summary>
    private static bool Cites(string? field, string name)
    {
        return !string.IsNullOrEmpty(field) && field.Split(',').Select(s => s.Trim()).Contains(name, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Trims each part, replaces the parts equal to oldName without regard to case, and joins them
    /// again with ", ". For example, "Couleur,Taille ,Matière" with old "taille" and new "Format"
    /// gives "Couleur, Format, Matière".
    /// </summary>
    private static string? Replace(string? field, string oldName, string newName)
    {
        return string.IsNullOrEmpty(field) ? field : string.Join(", ", field.Split(',').Select(s => s.Trim()).Select(p => string.Equals(p, oldName, StringComparison.OrdinalIgnoreCase) ? newName : p));
    }

    /// <summary>
    /// Supprime les objets sélectionnés dans l'onglet affiché, après confirmation.
    /// </summary>
    private async Task DeleteSelection()
    {
        // With nothing checked, no confirmation dialog is shown.
        if (_Selected.Count == 0)
        {
            return;
        }

        bool? confirmed = await DialogService.ShowMessageBoxAsync(L["Confirm"],
                                                                  L["DeleteAdjectivesConfirm", _Selected.Count],
                                                                  yesText: L["Yes"],
                                                                  cancelText: L["No"]);
        // Closing the message box yields null, which is treated the same as No.
        if (confirmed != true)
        {
            return;
        }

        // Deletes one by one from a snapshot of the selection and stops at the first failure.
        // Objects already deleted stay deleted, and the reload below runs in both cases.
        foreach (Adjective adjective in _Selected.ToList())
        {
            ApiResult<bool> deleted = await AdjectiveApiService.DeleteProductAdjectiveApiAsync(adjective);
            if (!deleted.IsSuccess)
            {
                Snackbar.Add($"{adjective.Name} : {ApiMessages.ForDisplay(deleted.ErrorMessage)}",
                             Severity.Error);
                break;
            }

            // Products are marked as changed after each successful delete, so a partial run still
            // records the changes already made.
            Changes.Mark(ETransferConfigDataFlag.Products);
        }

        await LoadAsync();
    }

    /// <summary>
    /// Formulaire modal des traductions — collection de la catégorie
    /// sélectionnée.
    /// </summary>
    private async Task OpenTranslations()
    {
        // The dialog receives a new list of the displayed values, sorted by name if that sort is
        // on.
        var parameters = new DialogParameters<AdjectiveTranslationDialog>
        {
            { x => x.Adjectives, CurrentAdjectives }
        };

        IDialogReference dialogReference = await DialogService.ShowAsync<AdjectiveTranslationDialog>(L["Translations"],
                                                                                                     parameters,
                                                                                                     new DialogOptions
                                                                                                     {
                                                                                                         MaxWidth = MaxWidth.Large,
                                                                                                         FullWidth = true,
                                                                                                         CloseOnEscapeKey = false
                                                                                                     });
        DialogResult? result = await dialogReference.Result;
        // The list is reloaded only when the dialog closes normally and returns true as its data.
        if (result is { Canceled: false, Data: bool hasChange } && hasChange)
        {
            await LoadAsync();
        }
    }
}
