using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;

using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Labels
{
    /// <summary>
    /// Attribution des labels aux produits : de l'IA (sélection assistée) au réglage manuel,
    /// via un tableau filtré par catégorie et rayon, puis enregistrement groupé.
    /// </summary>
    [Microsoft.AspNetCore.Authorization.Authorize]
    public partial class LabelAssignment
    {
        [Inject]
        private ISnackbar Snackbar { get; set; } = default!;
        [Inject]
        private IDialogService DialogService { get; set; } = default!;

        [Inject]
        private NavigationOrchestratorService Navigation { get; set; } = default!;

        [Inject]
        BackOfficeChanges Changes { get; set; } = default!;

        [Inject]
        private AIService AIService { get; set; } = default!;
        [Inject]
        private ConfigApiService ConfigApiService { get; set; } = default!;
        [Inject]
        private LabelApiService LabelApiService { get; set; } = default!;

        [Inject]
        private BackOfficeFeatures Features { get; set; } = default!;

        [Inject]
        private IStringLocalizer<ProductsText> L { get; set; } = null!;

        [Inject]
        private EstablishmentCurrency Currency { get; set; } = default!;


        /// <summary>
        /// Ligne du tableau : un produit, les codes de ses labels et ces mêmes codes en libellés joints,
        /// triés, d'après le référentiel de la session (les codes ne fournissent sinon pas de quoi filtrer).
        /// </summary>
        private sealed class Item(Product product)
        {
            public Product Product { get; } = product;
            public List<string> Codes { get; set; } = new();
            /// <summary>
            /// Tags is computed from _Labels when codes are set. It is not updated if _Labels
            /// changes later, as happens on a reload that builds new Items anyway.
            /// </summary>
            public string Tags { get; set; } = string.Empty;
        }

        private List<Item> _Items = new();
        private HashSet<Item> _Selected = new();

        private List<Label> _Labels = new();
        private List<ProductSubCategory> _SubCategories = new();

        /// <summary>
        /// Portée du tableau, choisie dans l'arbre produits : une catégorie seule, ou une catégorie
        /// et l'un de ses rayons. Sans catégorie, tous les produits sont affichés.
        /// </summary>
        private ProductCategory? _Category;
        private ProductSubCategory? _SubCategory;

        /// <summary>Filtre texte (nom du produit ou libellé d'un de ses labels).</summary>
        private string? _Keyword;

        /// <summary>
        /// Starts as true so the actions stay disabled until the first load completes.
        /// </summary>
        private bool _Loading = true;
        private bool _Busy;  // IA ou sauvegarde en cours : désactive les actions
        private string? _Progress;
        private string? _LoadError;

        /// <summary>Intitulé du réglage actif, affiché dans le bouton de la barre d'outils.</summary>
        private string ScopeLabel => _Category is null ? L["AllCategories"]
                                   : _SubCategory is not null ? _Category.Name + " / " + _SubCategory.Name
                                   : _Category.Name;

        /// <summary>Produits restant après application du filtre de catégorie/rayon et du mot-clé.</summary>
        private List<Item> Filtered
        {
            get
            {
                IEnumerable<Item> rows = _Items;
                // A chosen sub-category takes precedence. Its category is not checked again.
                if (_SubCategory is not null)
                    rows = rows.Where(i => i.Product.ProductSubCategoryId == _SubCategory.ProductSubCategoryId);
                else if (_Category is not null)
                {
                    var subCategoryIds = _SubCategories
                        .Where(s => s.ProductCategoryId == _Category.ProductCategoryId)
                        .Select(s => s.ProductSubCategoryId)
                        .ToHashSet();
                    // Without a sub-category, a product shows only if its sub-category belongs to
                    // the chosen category. A product whose sub-category is missing from
                    // _SubCategories is hidden.
                    rows = rows.Where(i => subCategoryIds.Contains(i.Product.ProductSubCategoryId));
                }

                // A keyword made only of spaces trims to empty and applies no filter.
                var keyword = _Keyword?.Trim();
                if (!string.IsNullOrEmpty(keyword))
                    rows = rows.Where(i => (i.Product.Name?.Contains(keyword, StringComparison.OrdinalIgnoreCase) ?? false)
                                        || i.Tags.Contains(keyword, StringComparison.OrdinalIgnoreCase));

                // Filtered is rebuilt on every read. The markup reads it twice per render, once
                // for the rows and once for the total.
                return rows.ToList();
            }
        }

        protected override Task OnInitializedAsync() => LoadAsync();

        /// <summary>
        /// Charge le référentiel de labels (libellés des codes au chargement et pour l'IA), les
        /// associations existantes et le catalogue produit, puis ne garde que les articles non obsolètes.
        /// </summary>
        private async Task LoadAsync()
        {
            _Loading = true;
            _LoadError = null;
            // Items are compared by reference, since Item does not override Equals. Rows kept in a
            // selection across a reload would match none of the new Items, so the selection is
            // emptied.
            _Selected = new();

            var labelsResult = await LabelApiService.GetLabelsApiAsync();
            var productLabelsResult = await LabelApiService.GetProductLabelsApiAsync();
            var configResult = await ConfigApiService.GetConfigObjectAsync(
                new ConfigObjectFilter { Flags = ETransferConfigDataFlag.Products });

            // The three calls run one after another. Only the first failure is reported, in the
            // order labels, then product labels, then config.
            _LoadError = !labelsResult.IsSuccess ? ApiMessages.ForDisplay(labelsResult.ErrorMessage) ?? L["UnknownError"]
                       : !productLabelsResult.IsSuccess ? ApiMessages.ForDisplay(productLabelsResult.ErrorMessage) ?? L["UnknownError"]
                       : !configResult.IsSuccess ? ApiMessages.ForDisplay(configResult.ErrorMessage) ?? L["UnknownError"]
                       : null;
            // When loading fails, the previous _Items, _Labels and _SubCategories stay as they
            // were. Only the error view is shown.
            if (_LoadError is null)
            {
                _Labels = labelsResult.Data?.ToList() ?? [];
                _SubCategories = configResult.Data?.ProductSubCategories?.ToList() ?? [];

                var codesByProduct = (productLabelsResult.Data ?? [])
                    .GroupBy(pl => pl.ProductId)
                    .ToDictionary(g => g.Key, g => g.Select(pl => pl.LabelCode).ToList());

                // Only articles of type Item that are not obsolete are kept. Labels stored for
                // other products are loaded but never shown or sent.
                _Items = (configResult.Data?.Products ?? [])
                    // Uniquement les articles non obsolètes, puis tri par nom, propre à cet écran de choix.
                    .Where(p => p.ProductType == EProductType.Item && p.ProductStatus != EProductStatus.Obsolete)
                    .OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(p => SetCodes(new Item(p), codesByProduct.GetValueOrDefault(p.ProductId) ?? []))
                    .ToList();
            }

            _Loading = false;
        }

        /// <summary>Affecte les codes d'un item et met à jour sa liste jointe, triée par libellé.</summary>
        private Item SetCodes(Item item, List<string> codes)
        {
            // Dictionnaire code -> libellé (le code lui-même pour les labels sans nom).
            var names = _Labels.ToDictionary(l => l.Code, l => l.IsNamed ? l.Name! : l.Code);
            item.Codes = codes;
            // Each code shows as its label's name, or as the code itself when the catalogue has no
            // such label. The names are sorted case-insensitively, so the Tags text does not
            // depend on the order of codes. Codes ["B","A"] with names "vegan" and "Bio" give
            // "Bio, vegan". ToDictionary throws if _Labels holds the same code twice.
            item.Tags = string.Join(", ", codes.Select(c => names.GetValueOrDefault(c) ?? c).Order(StringComparer.OrdinalIgnoreCase));
            return item;
        }

        /// <summary>Change la portée du tableau. Remet la sélection à zéro : les lignes affichées changent.</summary>
        private void SetScope(ProductCategory? category, ProductSubCategory? subCategory)
        {
            _Category = category;
            _SubCategory = subCategory;
            // A new set rather than Clear, matching the reset done at load.
            _Selected = new();
        }

        /// <summary>
        /// Réglage de la portée depuis l'arbre produits.
        /// Le rayon n'y est pas obligatoire pour autant : la seule catégorie reste filtrée sur tous ses rayons.
        /// </summary>
        private async Task SelectCategoryAsync()
        {
            var parameters = new DialogParameters<SelectCategoryDialog>
            {
                { x => x.InitialCategoryName, _Category?.Name },
                { x => x.InitialSubCategoryName, _SubCategory?.Name },
                { x => x.IsSubCategoryRequired, false }
            };

            var dialog = await DialogService.ShowAsync<SelectCategoryDialog>(L["SelectCategory"], parameters);
            var result = await dialog.Result;
            // The category is required, but the sub-category may be null, which scopes the table
            // to the whole category.
            if (result?.Canceled == false
                && result.Data is ValueTuple<ProductCategory, ProductSubCategory?> selection
                && selection.Item1 is not null) // le rayon peut rester null (catégorie seule)
            {
                SetScope(selection.Item1, selection.Item2);
            }
        }

        /// <summary>
        /// Les lignes cochées, ou l'avertissement puis <c>null</c> si aucune ligne n'est cochée.
        /// </summary>
        private async Task<List<Item>?> SelectedOrWarnAsync(string message)
        {
            // A copy is returned so that later changes to the table selection do not alter the
            // list being processed.
            if (_Selected.Count > 0)
                return [.. _Selected];

            await DialogService.ShowMessageBoxAsync(L["Information"], message, L["Valid"]);
            return null;
        }

        /// <summary>
        /// Propose des codes par l'IA pour les produits cochés, traités par lots (la progression s'affiche).
        /// Les labels proposés ne sont enregistrés qu'à la validation.
        /// </summary>
        private async Task AssignWithAiAsync()
        {
            var items = await SelectedOrWarnAsync(L["CheckProductsForAi"]);
            if (items is null) return;

            // A null result, when the box is closed without a choice, counts as a refusal just
            // like No.
            if (await DialogService.ShowMessageBoxAsync(
                L["Confirm"],
                L["AssignWithAiConfirm", items.Count],
                L["Yes"],
                cancelText: L["No"]) != true)
                return;

            _Busy = true;
            _Progress = L["AiAnalysis", items.Count];
            try
            {
                var products = items.Select(i => i.Product).ToList();

                var result = await AIService.AutoAssignTagsWithAiAsync(
                    products,
                    _Labels,
                    (batch, batchCount) => InvokeAsync(() =>
                    {
                        _Progress = L["AiAnalysisBatch", batch, batchCount, items.Count];
                        StateHasChanged();
                    }));

                var assigned = 0;
                foreach (var item in items)
                {
                    // A product with no entry or an empty list in the result keeps its current
                    // codes. AI results never clear a product's labels.
                    if (result.Assignments.TryGetValue(item.Product.ProductId, out var codes)
                        && codes is { Count: > 0 })
                    {
                        SetCodes(item, codes);
                        assigned++;
                    }
                }

                // Value takes the plain string so that the batch error text can be appended to it.
                var message = L["AiAssignDone", assigned].Value;
                if (result.Errors.Count > 0)
                    message += " " + L["AiBatchErrors", result.Errors.Count];

                await DialogService.ShowMessageBoxAsync(L["Information"], message, L["Valid"]);
            }
            catch (Exception ex)
            {
                Snackbar.Add($"{L["Error"]} : {ex.Message}", Severity.Error);
            }
            finally
            {
                _Busy = false;
            }
        }

        /// <summary>
        /// Remplace les labels des produits cochés par ceux choisis. Seuls les labels nommés sont
        /// proposés ; ceux que portent déjà les produits cochés sont précochés.
        /// </summary>
        private async Task AssignManuallyAsync()
        {
            var items = await SelectedOrWarnAsync(L["CheckProductsForLabels"]);
            if (items is null) return;

            var labels = _Labels.Where(l => l.IsNamed).OrderBy(l => l.Name, StringComparer.OrdinalIgnoreCase).ToList();
            if (labels.Count == 0)
            {
                await DialogService.ShowMessageBoxAsync(L["Information"], L["NoNamedLabel"], L["Valid"]);
                return;
            }

            // Les labels portés par au moins un des produits cochés sont précochés.
            var selectedCodes = items.SelectMany(i => i.Codes).ToHashSet();
            var choices = await ChoiceDialog.AskManyAsync(
                DialogService,
                L["SelectLabelsToAssign"],
                [.. labels.Select(l => new ChoiceDialog.Choice(l.Name!, l.Code))],
                2,
                null,
                selectedCodes);
            // A null result means the dialog was cancelled and no labels change. An empty choice
            // list is not null: it clears the labels of every checked product.
            if (choices == null) return;

            var codes = choices.Select(c => c.Value).OfType<string>().ToList();
            foreach (var item in items)
                SetCodes(item, codes.ToList());
        }

        /// <summary>
        /// N'envoie au serveur que les produits cochés : les associer à un libellé reste un choix
        /// explicite du gérant. Un produit sans libellé reçoit la liste vide, soit l'effacement — le
        /// service serveur remplace les labels de chaque produit fourni.
        /// </summary>
        private async Task ValidateAsync()
        {
            var items = await SelectedOrWarnAsync(L["CheckProductsToSave"]);
            if (items is null) return;

            // The finally block resets _Busy on failure too. A failed save returns early, so
            // neither the confirmation nor the navigation runs.
            _Busy = true;
            _Progress = L["Saving"];
            try
            {
                var assignments = items
                    .Select(i => new ProductLabelAssignment { ProductId = i.Product.ProductId, LabelCodes = i.Codes.ToArray() })
                    .ToArray();

                var result = await LabelApiService.SaveProductLabelsApiAsync(assignments);
                if (!result.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {ApiMessages.ForDisplay(result.ErrorMessage)}", Severity.Error);
                    return;
                }

                // Les labels voyagent avec les produits : on signale un changement des produits.
                Changes.Mark(ETransferConfigDataFlag.Products);
            }
            finally
            {
                _Busy = false;
            }

            // This runs after the finally block, so the buttons are already enabled while the
            // message box is open.
            await DialogService.ShowMessageBoxAsync(L["Confirm"], L["LabelsSaved", items.Count], L["Valid"]);

            await BackOfficeNavigation.BackAsync(Navigation);
        }
    }
}
