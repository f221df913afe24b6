/*
 * Turns a photographed menu card into sale products. The image and the default VAT arrive as
 * navigation parameters, and Loaded starts the AI extraction when nothing has been read yet. The
 * extracted items are grouped by section name into editable MenuImportSection and MenuImportLine
 * rows, and a line is flagged when exactly one existing product has the same name. Dialog commands
 * then edit names, prices, descriptions, the VAT, section categories and the update-or-create
 * choice for duplicates. Validate shows a summary, then RunWriteAsync resolves a category and its
 * "AUCUNE" subcategory for each section before creating or updating each retained line. Catalogue
 * reads and writes go through the API services or the local services according to _UsesApiCatalog.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Custom.Ai;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using System.ComponentModel;
using SelvoLio.Services;

namespace SelvoLio.ViewModels;

/// <summary>
/// Import d'une carte/menu : photo -> IA -> lignes éditables -> produits créés ou mis à jour.
/// Les écritures passent par l'API du catalogue, ou par les services locaux hors contexte marchand.
/// </summary>
[QueryProperty("ImageBytes", "ImageBytes")]
[QueryProperty("Tax", "Tax")]
public partial class ProductMenuImportViewModel : BaseBusinessPageViewModel
{
    /// <summary>Préfixes d'articles retirés pour construire le nom de catégorie.</summary>
    private static readonly string[] S_LeadingArticles =
        ["LES ", "LE ", "LA ", "L'", "DES ", "DU ", "DE ", "D'", "NOS ", "NOTRE "];

    /// <summary>Jeton interne du choix "Saisir un nom" pour une section.</summary>
    private static readonly object S_SectionRenameTag = new();

    /// <summary>
    /// Created at the start of each analysis run. Its token goes to the AI call and is checked
    /// after the catalogue read. Quit cancels it only while the page is busy.
    /// </summary>
    private CancellationTokenSource? _Cts;
    private readonly ConfigApiService _ConfigApi;
    private readonly ProductApiService _ProductApi;
    private readonly ProductCategoryApiService _CategoryApi;
    private readonly ProductSubCategoryApiService _SubCategoryApi;
    private readonly TaxApiService _TaxApi;
    /// <summary>
    /// Set once in the constructor. Every catalogue read and write below branches on it, using the
    /// API services when true and the ViewModelService local services otherwise.
    /// </summary>
    private readonly bool _UsesApiCatalog;

    /// <summary>Catalogue du contexte marchand, pour signaler les doublons.</summary>
    private List<Product> _Products = [];
    /// <summary>
    /// Filled during analysis and extended with each category created while writing, so later
    /// sections and the EditCategory list see the new categories.
    /// </summary>
    private List<ProductCategory> _Categories = [];
    /// <summary>
    /// Searched for an "AUCUNE" subcategory per category, and extended with each subcategory
    /// created so it is not created twice.
    /// </summary>
    private List<ProductSubCategory> _SubCategories = [];

    /// <summary>Sections lues sur la carte, avec leurs lignes.</summary>
    public ObservableCollection<MenuImportSection> Sections { get; } = [];

    public ProductMenuImportViewModel(ViewModelService viewModelService,
                                      ConfigApiService configApi,
                                      ProductApiService productApi,
                                      ProductCategoryApiService categoryApi,
                                      ProductSubCategoryApiService subCategoryApi,
                                      TaxApiService taxApi,
                                      BackOfficeCloudHost cloudHost) : base(viewModelService)
    {
        _ConfigApi = configApi;
        _ProductApi = productApi;
        _CategoryApi = categoryApi;
        _SubCategoryApi = subCategoryApi;
        _TaxApi = taxApi;
        // L'exécution racine ou le mode groupe restent sur la base du device ; le catalogue se lit alors localement.
        _UsesApiCatalog = BusinessContext.Current != BusinessContext.Root && !cloudHost.IsGroup;
    }

    public string Title => "Import d'une carte";

    /// <summary>Image de la carte, reçue en paramètre de navigation.</summary>
    public byte[]? ImageBytes { get; set; }

    /// <summary>TVA par défaut des lignes.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TaxText))]
    private Tax? _Tax;

    /// <summary>
    /// The "P2" format shows the rate as a percentage with two decimals in the current culture, so
    /// a Value of 0.2 is displayed as 20 percent.
    /// </summary>
    public string TaxText => Tax == null
        ? "TVA ?"
        : $"TVA {Tax.Name} : {Tax.Value:P2}";

    /// <summary>Toutes les lignes, toutes sections confondues.</summary>
    IEnumerable<MenuImportLine> AllLines => Sections.SelectMany(s => s.Lines);

    /// <summary>Au moins une ligne lue.</summary>
    public bool HasLines => AllLines.Any();

    /// <summary>Au moins une ligne correspond à un produit déjà référencé dans le contexte du marchand.</summary>
    public bool HasDuplicates => AllLines.Any(l => l.IsExisting);

    /// <summary>Ligne de bas de page : nombre de lignes retenues.</summary>
    public string CountText => $"{AllLines.Count(l => l.IsSelected)} / {AllLines.Count()} ligne(s) retenue(s)";

    /// <summary>Message affiché quand aucune ligne n'est présentable (IA en erreur, rien de lisible…).</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasEmptyMessage))]
    private string? _EmptyMessage;

    public bool HasEmptyMessage => !string.IsNullOrEmpty(EmptyMessage);

    #region Lifecycle

    /// <summary>Recalcule les compteurs affichés.</summary>
    private void RefreshCounters()
    {
        // These properties are computed from the lines each time they are read, so the view only
        // sees new values when they are raised here.
        OnPropertyChanged(nameof(HasLines));
        OnPropertyChanged(nameof(HasDuplicates));
        OnPropertyChanged(nameof(CountText));
    }

    /// <summary>Une coche a changé : les compteurs sont rafraîchis.</summary>
    private void OnLineChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only selection changes are handled here. Name edits that change the duplicate flag call
        // RefreshCounters themselves.
        if (e.PropertyName == nameof(MenuImportLine.IsSelected)) RefreshCounters();
    }

    public override void Loaded()
    {
        base.Loaded();
        // Loaded can run again when the page reappears. This check keeps an already built list, or
        // a running analysis, from being started again. The task is not awaited because
        // RunAnalysisAsync handles its own exceptions.
        if (Sections.Count == 0 && !IsBusy) _ = RunAnalysisAsync();
    }

    #endregion

    #region Analyse

    private async Task RunAnalysisAsync()
    {
        // Without an image no service is called and IsBusy is never set, so only the empty message
        // is shown.
        if (ImageBytes == null || ImageBytes.Length == 0)
        {
            EmptyMessage = "Aucune image à lire.";
            return;
        }

        _Cts = new CancellationTokenSource();
        IsBusy = true;
        BusyMessage = "Lecture de la carte en cours...";
        try
        {
            // 1) Extraction IA, avec la TVA par défaut.
            ImportMenuCardResult result = await ViewModelService.AIService
                .ImportMenuCardAsync(ImageBytes, Tax?.Code, (decimal?)Tax?.Value, _Cts.Token);
            // An error text in the AI result takes priority over any products it may also carry.
            if (!string.IsNullOrWhiteSpace(result.Error))
            {
                ShowFailure("La lecture de la carte a échoué.\n" + result.Error);
                return;
            }
            if (result.Products.Count == 0)
            {
                ShowFailure("Aucun produit n'a été lu sur cette photo.\nReprenez la carte de plus près, bien à plat et sans reflet.");
                return;
            }

            // 2) Catalogue existant pour signaler les doublons et alimenter les sélecteurs.
            //    Lu par l'API dans le contexte marchand, localement sinon.
            ConfigObject config;
            // The Full flag asks for the complete configuration. The API call receives no token,
            // so the check after it is what lets a Quit during this read stop the run before any
            // lines are built.
            if (_UsesApiCatalog)
            {
                ApiResult<ConfigObject> content = await _ConfigApi.GetConfigObjectAsync(
                    new ConfigObjectFilter { Flags = ETransferConfigDataFlag.Full });
                _Cts.Token.ThrowIfCancellationRequested();
                if (!content.IsSuccess || content.Data == null)
                {
                    ShowFailure(content.ErrorMessage ?? "Catalogue indisponible / Catalog unavailable");
                    return;
                }
                config = content.Data;
            }
            else
            {
                config = ViewModelService.ConfigDataStore.GetConfigObject();
            }
            // Null collections in the configuration become empty lists, so the duplicate and
            // category lookups simply find nothing.
            _Products = (config.Products ?? []).ToList();
            _Categories = (config.ProductCategories ?? []).ToList();
            _SubCategories = (config.ProductSubCategories ?? []).ToList();

            // 3) Lignes éditables, regroupées par section, doublon signalé.
            BuildLines(result.Products);
        }
        catch (OperationCanceledException)
        {
            // annulé par l'utilisateur : rien à signaler
        }
        catch (Exception ex)
        {
            ShowFailure("La lecture de la carte a échoué.\n" + ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Une section par rubrique lue sur la carte, dans l'ordre de lecture. Le nom lu par l'IA
    /// sert de catégorie, rapprochée d'une catégorie existante de même nom.
    /// </summary>
    private void BuildLines(List<MenuCardProduct> items)
    {
        // Only sale products that are not deleted are candidates for duplicate detection when the
        // lines are first built.
        List<Product> saleProducts = _Products
            .Where(p => p.ProductType == EProductType.EProductType_Sale
                        && p.ProductStatus != EProductStatus.EProductStatus_Deleted)
            .ToList();

        // Items are grouped by trimmed section name, ignoring case, so "Les salades " and "LES
        // SALADES" form one section. GroupBy keeps the order of first appearance. Items without a
        // section name share the group with key "", whose proposed name is null.
        foreach (IGrouping<string, MenuCardProduct> group in items
            .GroupBy(i => (i.SectionName ?? string.Empty).Trim(), StringComparer.OrdinalIgnoreCase))
        {
            // The first item's raw section name is cleaned, for example "  Les desserts" becomes
            // "DESSERTS".
            string? proposed = CleanCategoryName(group.First().SectionName);
            var section = new MenuImportSection(proposed)
            {
                // Catégorie existante de même nom, le cas échéant.
                TargetCategory = FindExistingCategory(proposed),
            };
            foreach (MenuCardProduct item in group)
            {
                var line = new MenuImportLine
                {
                    Name = item.Name,
                    Price = item.Price,
                    Description = item.Description,
                };
                // Lines without a price start unchecked. Validate and RunWriteAsync skip lines
                // without a price even when they are checked.
                line.IsSelected = line.HasPrice; // sans prix : à compléter à la main
                line.ExistingProduct = FindExistingProduct(saleProducts, line.Name);
                // The subscription lets a checkbox toggle update the footer counters through
                // OnLineChanged.
                line.PropertyChanged += OnLineChanged;
                section.Lines.Add(line);
            }
            Sections.Add(section);
        }

        // The counters are raised once, after every section is in place.
        RefreshCounters();
    }

    private void ShowFailure(string message)
    {
        // Setting EmptyMessage also raises HasEmptyMessage. The dialog is not awaited, so the
        // caller returns immediately.
        EmptyMessage = message;
        ViewModelService.ShowInfoDialog("Import de carte", message, AppRes.Ok, null);
    }

    /// <summary>Retire l'article de tête d'un nom de section : "LES SALADES" devient "SALADES".</summary>
    private static string? CleanCategoryName(string? section)
    {
        if (string.IsNullOrWhiteSpace(section)) return null;
        // The text is upper-cased before matching, because the articles in S_LeadingArticles are
        // upper case.
        string name = section.Trim().ToUpperInvariant();
        foreach (string article in S_LeadingArticles)
            if (name.StartsWith(article, StringComparison.Ordinal))
            {
                // Only the first matching article is removed, and only once. For example
                // "L'ENTRÉE" becomes "ENTRÉE".
                name = name[article.Length..].Trim();
                break;
            }
        // If removing the article leaves nothing, the whole trimmed name is kept. For example "L'"
        // stays "L'" rather than becoming an empty name.
        return string.IsNullOrWhiteSpace(name) ? section.Trim().ToUpperInvariant() : name;
    }

    private ProductCategory? FindExistingCategory(string? name)
    {
        if (string.IsNullOrWhiteSpace(name)) return null;
        // A category matches when its trimmed name is equal, ignoring case. When several
        // categories share the name, the first in list order wins.
        return _Categories.FirstOrDefault(c => string.Equals(c.Name?.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Détecte un produit déjà référencé : nom identique et non ambigu, dans le contexte du marchand.
    /// </summary>
    private static Product? FindExistingProduct(List<Product> allProducts, string? composedName)
    {
        if (string.IsNullOrWhiteSpace(composedName)) return null;

        // Take(2) is enough to tell a unique match from an ambiguous one. With two or more
        // products of the same name no duplicate is flagged, and the line is treated as new.
        List<Product> sameName = allProducts
            .Where(p => string.Equals(p.Name?.Trim(), composedName.Trim(), StringComparison.OrdinalIgnoreCase))
            .Take(2)
            .ToList();
        return sameName.Count == 1 ? sameName[0] : null;
    }

    #endregion

    #region Édition d'une ligne

    [RelayCommand]
    private async Task EditName(MenuImportLine line)
    {
        if (line == null) return;
        await ViewModelService.ShowEntryInputDialog("Nom du produit", null, line.Name, ESystemKeyboardType.Text,
            (dialogResult, value) =>
            {
                // Cancelling, or entering blank text, keeps the previous name and duplicate flag.
                if (dialogResult != true || string.IsNullOrWhiteSpace(value)) return;
                line.Name = value;
                // The duplicate flag is recomputed for the new name against the cached product
                // list. HasDuplicates may change, so the counters are raised.
                line.ExistingProduct = FindExistingProduct(_Products, line.Name);
                RefreshCounters();
            }, false);
    }

    [RelayCommand]
    private async Task EditPrice(MenuImportLine line)
    {
        if (line == null) return;
        // The calculator opens on the current price, or on 0 when the line has none.
        await ViewModelService.ShowCalculatorDialog("Prix de vente unitaire TTC",
            line.Name,
            line.Price.GetValueOrDefault().ToString(),
            (dialogResult, value) =>
            {
                // Only a double result is accepted. It is then converted to decimal for the line.
                if (dialogResult != true || value is not double v) return;
                line.Price = (decimal)v;
                // A line that now counts as priced is checked automatically, since a price was the
                // only reason it started unchecked.
                if (line.HasPrice) line.IsSelected = true;
                RefreshCounters();
            });
    }

    [RelayCommand]
    private async Task EditDescription(MenuImportLine line)
    {
        if (line == null) return;
        await ViewModelService.ShowEditorInputDialog("Description (vide si aucune)",
            line.Name,
            line.Description ?? string.Empty,
            ESystemKeyboardType.Text,
            (dialogResult, value) =>
            {
                // Blank text clears the description to null. Any other text is stored trimmed.
                if (dialogResult == true) line.Description = string.IsNullOrWhiteSpace(value) ? null : value.Trim();
            });
    }

    [RelayCommand]
    private void ToggleSelection(MenuImportLine line)
    {
        if (line != null) line.IsSelected = !line.IsSelected;
    }

    [RelayCommand]
    private void ToggleUpdate(MenuImportLine line)
    {
        // Only lines matched to an existing product can switch between updating that product and
        // creating a new one.
        if (line != null && line.IsExisting) line.UpdateExisting = !line.UpdateExisting;
    }

    /// <summary>TVA par défaut des lignes, choisie parmi les TVA actives.</summary>
    [RelayCommand]
    private async Task EditTax()
    {
        // Taxes are always read through the API, whatever the value of _UsesApiCatalog.
        ApiResult<Tax[]> result = await _TaxApi.GetTaxesApiAsync();
        if (!result.IsSuccess || result.Data == null)
        {
            ShowFailure(result.ErrorMessage ?? "TVA indisponibles / Taxes unavailable");
            return;
        }

        // Only active taxes are offered, excluding the empty tax, sorted by rate then code. The
        // Tax object travels in Tag so the callback gets it back.
        List<ChoiceItem> tbItems = result.Data
            .Where(it => it.IsActive && it.TaxId != Tax.EmptyTaxId)
            .OrderBy(it => it.Value)
            .ThenBy(it => it.Code)
            .Select(it => new ChoiceItem { Value = it.Code, Name = it.Name + " : " + it.Value.ToString("P2"), Tag = it })
            .ToList();

        await ViewModelService.ShowChoiceDialog("TVA de tous les produits importés", null, null, tbItems, 1,
            (dialogResult, choice) =>
            {
                if (dialogResult != true) return;
                // The chosen tax only becomes DefaultTaxId of created products. Updated products
                // keep their own tax.
                if (choice?.Tag is Tax tax) Tax = tax;
            });
    }

    #endregion

    #region Édition d'une section

    [RelayCommand]
    private void ToggleSection(MenuImportSection section)
    {
        if (section != null) section.IsExpanded = !section.IsExpanded;
    }

    /// <summary>Catégorie cible d'une section : une existante ou un nom libre, créée à l'écriture.</summary>
    [RelayCommand]
    private async Task EditCategory(MenuImportSection section)
    {
        if (section == null) return;

        // The default entry, with a null Tag, is offered only when the section has a name.
        // Choosing it means the category is created under that name at write time.
        var items = new List<ChoiceItem>();
        if (!string.IsNullOrWhiteSpace(section.Name))
            items.Add(new ChoiceItem { Name = "Créer la catégorie " + section.Name + " (par défaut)", Tag = null });
        items.AddRange(_Categories.OrderBy(c => c.Name)
            .Select(c => new ChoiceItem { Name = c.Name, Tag = c }));
        // The rename entry is recognised by reference to S_SectionRenameTag, so a category can
        // never be mistaken for it.
        items.Add(new ChoiceItem { Name = "Saisir un nom de catégorie", Tag = S_SectionRenameTag });

        await ViewModelService.ShowChoiceDialog(
            "Où ranger \"" + section.HeaderText + "\" ?", null, null, items, 1,
            async (dialogResult, choice) =>
            {
                if (dialogResult != true) return;
                if (ReferenceEquals(choice?.Tag, S_SectionRenameTag))
                {
                    await AskSectionNameAsync(section);
                    return;
                }
                // A null Tag clears TargetCategory, so ResolveSubCategoryAsync creates a category
                // from the section name.
                section.TargetCategory = choice?.Tag as ProductCategory;
            });
    }

    /// <summary>Nom libre de catégorie.</summary>
    private async Task AskSectionNameAsync(MenuImportSection section)
    {
        await ViewModelService.ShowEntryInputDialog("Nom de la catégorie", null, section.Name ?? string.Empty, ESystemKeyboardType.Text,
            (dialogResult, value) =>
            {
                if (dialogResult != true || string.IsNullOrWhiteSpace(value)) return;
                // A typed name is cleaned like an AI section name, so "la carte" becomes "CARTE".
                // If an existing category has that name, it becomes the target.
                section.Name = CleanCategoryName(value);
                section.TargetCategory = FindExistingCategory(section.Name);
            }, false);
    }

    #endregion

    #region Doublons

    /// <summary>Un choix unique pour toutes les lignes en doublon d'un coup.</summary>
    [RelayCommand]
    private async Task ApplyUpdateToAll()
    {
        // The list is built once, so the callback applies the choice to exactly the lines counted
        // in the dialog title.
        List<MenuImportLine> existing = AllLines.Where(l => l.IsExisting).ToList();
        if (existing.Count == 0)
        {
            await ViewModelService.ShowInfoDialog("Doublons", "Aucune ligne ne correspond à un produit existant.", AppRes.Ok, null);
            return;
        }

        var items = new List<ChoiceItem>
        {
            new() { Name = "Mettre à jour les produits existants (recommandé)", Tag = true },
            new() { Name = "Créer de nouveaux produits malgré tout (doublons de nom)", Tag = false },
        };
        await ViewModelService.ShowChoiceDialog($"{existing.Count} ligne(s) existent déjà. Que faire ?", null, null, items, 1,
            (dialogResult, choice) =>
            {
                if (dialogResult != true || choice?.Tag is not bool update) return;
                // Each listed line gets the same choice: true updates the existing product, false
                // creates a new product next to it.
                foreach (MenuImportLine line in existing) line.UpdateExisting = update;
            });
    }

    #endregion

    #region Validation

    [RelayCommand]
    private async Task Validate()
    {
        // Retained lines are those both checked and priced. This count includes updates to
        // existing products.
        List<MenuImportLine> toCreate = AllLines.Where(l => l.IsSelected && l.HasPrice).ToList();
        if (toCreate.Count == 0)
        {
            await ViewModelService.ShowInfoDialog("Import de carte", "Aucune ligne retenue, rien à créer.", AppRes.Ok, null);
            return;
        }

        // Une section sans nom de catégorie bloque l'écriture dès qu'elle a des produits à créer.
        int unnamed = Sections.Where(s => !s.IsResolved)
            .Count(s => s.Lines.Any(l => l.IsSelected && l.HasPrice && (!l.IsExisting || !l.UpdateExisting)));
        // A section whose retained lines all update existing products passes this check, because a
        // missing subcategory in RunWriteAsync only affects creations.
        if (unnamed > 0)
        {
            await ViewModelService.ShowInfoDialog("Import de carte",
                $"{unnamed} section(s) n'ont pas de nom de catégorie.\nTouchez leur en-tête pour le saisir.", AppRes.Ok, null);
            return;
        }

        // For example, 10 retained lines with 3 flagged duplicates set to update give 3 updates
        // and 7 creations.
        int updateCount = toCreate.Count(l => l.IsExisting && l.UpdateExisting);
        int createCount = toCreate.Count - updateCount;
        string summary = $"{createCount} produit(s) à créer";
        if (updateCount > 0) summary += $"\n{updateCount} produit(s) existant(s) à mettre à jour";
        // A category counts as new when its section is resolved, has no existing target and has
        // retained lines.
        List<string> newCategories = Sections
            .Where(s => s.IsResolved && s.TargetCategory == null && s.Lines.Any(l => l.IsSelected && l.HasPrice))
            .Select(s => s.Name)
            .ToList();
        if (newCategories.Count > 0) summary += $"\n{newCategories.Count} catégorie(s) à créer : {string.Join(", ", newCategories)}";
        summary += "\n" + TaxText;

        await ViewModelService.ShowConfirmDialog("Confirmer l'import ?", summary, null, AppRes.Cancel, AppRes.Confirm,
            async confirmResult =>
            {
                // Writing starts only after confirmation. Cancelling leaves every line editable.
                if (confirmResult == true) await RunWriteAsync();
            });
    }

    /// <summary>
    /// Écriture pas à pas : une section = une sous-catégorie (existante ou créée),
    /// puis création ou mise à jour de chaque ligne.
    /// </summary>
    private async Task RunWriteAsync()
    {
        IsBusy = true;
        BusyMessage = "Création des produits en cours...";
        int createdCount = 0, updatedCount = 0, failedCount = 0;
        try
        {
            // Sections are written in display order. Each line's failure is counted, and the
            // remaining lines are still written.
            foreach (MenuImportSection section in Sections)
            {
                List<MenuImportLine> lines = section.Lines.Where(l => l.IsSelected && l.HasPrice).ToList();
                if (lines.Count == 0) continue;

                // The subcategory is resolved once per section that has retained lines, even when
                // every line is an update.
                ProductSubCategory? subCategory = await ResolveSubCategoryAsync(section);
                foreach (MenuImportLine line in lines)
                {
                    try
                    {
                        // Doublon revu en écran : mise à jour du produit existant, pas de création à côté.
                        if (line.IsExisting && line.UpdateExisting)
                        {
                            // A duplicate marked for update is saved over the existing product,
                            // and no new product is created next to it.
                            if (await UpdateProductAsync(line)) updatedCount++; else failedCount++;
                            continue;
                        }
                        // When the subcategory could not be resolved, each creation in the section
                        // counts as failed without calling the service. ResolveSubCategoryAsync
                        // has already shown why.
                        if (subCategory != null && await CreateProductAsync(line, subCategory)) createdCount++; else failedCount++;
                    }
                    catch (Exception error)
                    {
                        // A thrown exception is logged and counted, so the other lines still get
                        // written.
                        ViewModelService.LoggerFactory.CreateLogger<ProductMenuImportViewModel>().LogError(error, "Échec d'écriture d'une ligne de carte");
                        failedCount++;
                    }
                }
            }
        }
        finally
        {
            IsBusy = false;
        }

        // The report always shows the number created, and adds updates and failures only when
        // there are any. Going back happens once the dialog is dismissed.
        string report = $"{createdCount} produit(s) créé(s).";
        if (updatedCount > 0) report += $"\n{updatedCount} produit(s) mis à jour.";
        if (failedCount > 0) report += $"\n{failedCount} ligne(s) en erreur.";
        await ViewModelService.ShowInfoDialog("Import terminé", report, AppRes.Ok,
            async _ => await ViewModelService.GoBackwardAsync());
    }

    /// <summary>
    /// Catégorie (créée le cas échéant) puis sous-catégorie par défaut "AUCUNE" (créée le cas échéant).
    /// </summary>
    private async Task<ProductSubCategory?> ResolveSubCategoryAsync(MenuImportSection section)
    {
        // A section without a name gets no subcategory, so its creations count as failures.
        if (string.IsNullOrWhiteSpace(section.Name)) return null;

        ProductCategory? category = section.TargetCategory;
        if (category == null)
        {
            var newCategory = new ProductCategory
            {
                ProductCategoryId = Guid.NewGuid(),
                Name = section.Name,
                BackColor = "Silver",
                ForeColor = "Black",
            };
            // The category is saved through the API or the local service. On success, the returned
            // object replaces the local one.
            ApiResult<ProductCategory> categoryResult = _UsesApiCatalog
                ? await _CategoryApi.SaveProductCategoryApiAsync(newCategory)
                : await ViewModelService.ProductCategoryService.SaveProductCategoryApiAsync(newCategory);
            if (!categoryResult.IsSuccess || categoryResult.Data == null)
            {
                ShowFailure(categoryResult.ErrorMessage ?? "Catégorie non enregistrée / Category not saved");
                return null;
            }
            category = categoryResult.Data;
            // The new category is stored on every section of the same name still without a target
            // and in the cached list so that a later section with the same target or name, or a
            // second write, reuses it instead of creating it again.
            foreach (var same in Sections.Where(s => s.TargetCategory == null && string.Equals(s.Name, section.Name, StringComparison.OrdinalIgnoreCase)))
                same.TargetCategory = category;
            _Categories.Add(category);
        }

        // The default subcategory is looked up by category id and the exact name "AUCUNE", which
        // is case-sensitive.
        ProductSubCategory? existingSubCategory = _SubCategories
            .FirstOrDefault(sc => sc.ProductCategoryId == category.ProductCategoryId && sc.Name == "AUCUNE");
        if (existingSubCategory != null) return existingSubCategory;

        var newSubCategory = new ProductSubCategory
        {
            ProductSubCategoryId = Guid.NewGuid(),
            ProductCategoryId = category.ProductCategoryId,
            Name = "AUCUNE",
            Code = "AUCUNE",
            BackColor = "Silver",
            ForeColor = "Black",
        };
        ApiResult<ProductSubCategory> subCategoryResult = _UsesApiCatalog
            ? await _SubCategoryApi.SaveProductSubCategoryApiAsync(newSubCategory)
            : await ViewModelService.ProductSubCategoryService.SaveProductSubCategoryApiAsync(newSubCategory);
        if (!subCategoryResult.IsSuccess || subCategoryResult.Data == null)
        {
            ShowFailure(subCategoryResult.ErrorMessage ?? "Sous-catégorie non enregistrée / Subcategory not saved");
            return null;
        }
        // The saved subcategory is cached, so a later section targeting the same category reuses
        // it.
        _SubCategories.Add(subCategoryResult.Data);
        return subCategoryResult.Data;
    }

    /// <summary>Création unitaire d'un produit de vente.</summary>
    private async Task<bool> CreateProductAsync(MenuImportLine line, ProductSubCategory subCategory)
    {
        // Callers only pass lines that have passed HasPrice, and this code relies on that for
        // Value.
        decimal price = line.Price!.Value;
        // Without a chosen tax the empty tax id is used. The creation and modification dates are
        // all set to the current local time.
        var product = new Product
        {
            ProductId = Guid.NewGuid(),
            ProductType = EProductType.EProductType_Sale,
            IsActive = true,
            Name = line.Name,
            ProductSubCategoryId = subCategory.ProductSubCategoryId,
            DefaultTaxId = Tax?.TaxId ?? Tax.EmptyTaxId,
            CreateDate = DateTime.Now,
            xModifiedDate = DateTime.Now,
            ModifiedDate = DateTime.Now,
        };
        ApplyPrice(product, price);
        ApplyDescription(product, line);

        var request = new CreateProductRequest
        {
            ProductToCreate = product,
            WithProductSet = true,
            WithRecipe = false,
        };
        // The request is sent with WithProductSet true and WithRecipe false, through the API or
        // the local service.
        ApiResult<Product> result = _UsesApiCatalog
            ? await _ProductApi.CreateProductApiAsync(request)
            : await ViewModelService.ProductService.CreateProductApiAsync(request);
        // In API mode, a successful write marks the full configuration as changed through
        // Helper.SetChanges. The local branch does not mark it.
        if (!result.IsSuccess)
            ShowFailure(result.ErrorMessage ?? "Produit non créé / Product not created");
        else if (_UsesApiCatalog)
            Helper.SetChanges(ETransferConfigDataFlag.Full);
        return result.IsSuccess;
    }

    /// <summary>Mise à jour du produit existant du marchand : prix sur les six tarifs, autres champs intacts.</summary>
    private async Task<bool> UpdateProductAsync(MenuImportLine line)
    {
        // The full product is fetched again before saving so that fields not edited here keep
        // their stored values; only prices and, when present, the description are overwritten.
        // Like the catalogue, it is read through the API in the merchant context, locally otherwise.
        ApiResult<Product> existing = _UsesApiCatalog
            ? await _ProductApi.GetProductApiAsync(line.ExistingProduct!.ProductId)
            : ApiResult<Product>.Success(ViewModelService.ProductService.GetProduct(line.ExistingProduct!.ProductId));
        if (!existing.IsSuccess || existing.Data == null)
        {
            ShowFailure(existing.ErrorMessage ?? "Produit indisponible / Product unavailable");
            return false;
        }

        // Before the save, the price permission is observed whenever any of the six stored prices
        // differs from the new one. For example, five prices at 12.50 and UnitSellPrice5 at 0 with
        // a new price of 12.50 triggers it.
        decimal price = line.Price!.Value;

        // Un tarif modifié passe par la permission de prix.
        if (new[] { existing.Data.StandardUnitSellPrice, existing.Data.HighUnitSellPrice, existing.Data.LowUnitSellPrice,
                    existing.Data.UnitSellPrice3, existing.Data.UnitSellPrice4, existing.Data.UnitSellPrice5 }
            .Any(value => value != price))
            ViewModelService.UserPermissions.Observe(UserPermission.Price, true, "Product.MenuImportPrice");

        // The prices and description are applied to the freshly read product, so every other field
        // is saved as it was read.
        ApplyPrice(existing.Data, price);
        ApplyDescription(existing.Data, line);
        ApiResult<Product> result = _UsesApiCatalog
            ? await _ProductApi.SaveProductApiAsync(existing.Data)
            : await ViewModelService.ProductService.SaveProductApiAsync(existing.Data);
        if (!result.IsSuccess)
            ShowFailure(result.ErrorMessage ?? "Produit non enregistré / Product not saved");
        else if (_UsesApiCatalog)
            Helper.SetChanges(ETransferConfigDataFlag.Full);
        return result.IsSuccess;
    }

    /// <summary>Description optionnelle, quand la carte en porte une — rien n'est écrasé sinon.</summary>
    private static void ApplyDescription(Product product, MenuImportLine line)
    {
        // The description is written only when the line has one, so an existing catalogue
        // description is otherwise left as it is.
        if (line.HasDescription) product.CatalogDescription = line.Description;
    }

    /// <summary>Prix unifié : le même sur les six tarifs.</summary>
    private static void ApplyPrice(Product product, decimal price)
    {
        // The chained assignment sets all six tariffs to the same value, so a price of 9.90 ends
        // up on each of them.
        product.StandardUnitSellPrice = product.HighUnitSellPrice = product.LowUnitSellPrice =
            product.UnitSellPrice3 = product.UnitSellPrice4 = product.UnitSellPrice5 = price;
    }

    #endregion

    #region Navigation

    [RelayCommand]
    private async Task Quit()
    {
        // While an analysis holds a token source, quitting first asks for confirmation and then
        // cancels. Otherwise the page goes back directly.
        if (IsBusy && _Cts != null)
        {
            await ViewModelService.ShowConfirmDialog("Annuler la lecture en cours ?", null, null, AppRes.Cancel, AppRes.Confirm,
                async confirmResult =>
                {
                    if (confirmResult != true) return;
                    // Cancelling makes the pending AI call or token check throw
                    // OperationCanceledException, which RunAnalysisAsync handles without showing a
                    // message.
                    _Cts.Cancel();
                    await ViewModelService.GoBackwardAsync();
                });
            return;
        }
        await ViewModelService.GoBackwardAsync();
    }

    #endregion
}
