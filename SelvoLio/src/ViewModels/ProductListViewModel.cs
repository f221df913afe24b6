/*
 * Backs a product list page that loads products off the main thread, shows them as selectable
 * rows, filters them by keyword and by category prefixes, and writes one field value to many
 * products at once. A refresh cancels any earlier one, builds sorted row models on a background
 * task, and then either swaps them in on the main thread or holds the swap until the page has
 * appeared. After a single edit or a bulk update, edited rows are replaced one by one, so their
 * position and selection state are kept. Bulk editing runs in a fixed order:
 * SelectUpdatablePropertyName picks a field key, SelectUpdatablePropertyValue opens a dialog
 * suited to that key, and Valid confirms the change. Valid then sends one update request for the
 * selected products, or for every loaded product when none is selected. Tags are handled
 * differently: they are merged into each product's existing tags instead of overwriting them.
 */
using SelvoLio.Converters;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MvvmHelpers;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace SelvoLio.ViewModels;

public partial class ProductListViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Set once in the constructor. Used to fetch the list in BuildProductModels, to send bulk
    /// updates, and to re-read each product after an update.
    /// </summary>
    private readonly ProductService _ProductService;
    public ProductService ProductService => _ProductService;

    /// <summary>
    /// Set once in the constructor and exposed read-only through the BlobDataService property.
    /// </summary>
    private readonly BlobDataService _BlobDataService;
    public BlobDataService BlobDataService => _BlobDataService;

    /// <summary>
    /// CommunityToolkit generates a public Products property with change notification.
    /// ApplyProducts replaces the whole content in one batch through ReplaceRange, while
    /// ReplaceProductModel swaps single rows.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<ProductModel> _Products = new();

    /// <summary>
    /// Restored by product id after each list swap and re-pointed when its row is rebuilt, so it
    /// survives both refreshes and edits.
    /// </summary>
    [ObservableProperty]
    private ProductModel _SelectedProduct;

    /// <summary>
    /// Kept up to date by RefreshSelectedCount, which counts rows whose IsSelected is true.
    /// </summary>
    [ObservableProperty]
    private int _SelectedCount;

    /// <summary>
    /// Toggling it selects or deselects every loaded row through the generated
    /// OnIsAllSelectedChanged hook.
    /// </summary>
    [ObservableProperty]
    private bool _IsAllSelected;

    /// <summary>
    /// Toggled by EditMultiple and cleared by CloseEditMultiple; nothing else in this class reads
    /// it.
    /// </summary>
    [ObservableProperty]
    private bool _IsEditMultiple;

    /// <summary>
    /// Runs whenever IsAllSelected changes value. It writes the new value to each row's IsSelected,
    /// so rows ticked one by one are overwritten as well.
    /// </summary>
    partial void OnIsAllSelectedChanged(bool value)
    {
        foreach (var it in Products)
        {
            it.IsSelected = value;
        }
        // Called once after the loop rather than once per row, so the selected count is recomputed
        // a single time.
        OnSelectionChanged();
    }

    /// <summary>
    /// Each change starts a debounced search through OnKeywordFilterChanged; RunSearch reads null
    /// as an empty keyword.
    /// </summary>
    [ObservableProperty]
    private string _KeywordFilter;

    /// <summary>
    /// Set to the row count after each swap in ApplyProducts; single-row replacements do not change
    /// it.
    /// </summary>
    [ObservableProperty]
    private int _TotalProduct;

    /// <summary>
    /// Read by RunSearch as a name prefix; a null value is sent as an empty string.
    /// </summary>
    [ObservableProperty]
    private string _CategoryFilter;

    /// <summary>
    /// Read by RunSearch as a subcategory name prefix; it is dropped when the category is the
    /// no-category name or when it equals "AUCUNE".
    /// </summary>
    [ObservableProperty]
    private string _SubCategoryFilter;

    /// <summary>
    /// Starts true and becomes false once a field is chosen. Nothing in this class sets it back to
    /// true.
    /// </summary>
    [ObservableProperty]
    private bool _UpdatablePropertyNamePlaceHolder = true;

    /// <summary>
    /// Starts true and becomes false on the first change of UpdatablePropertyValue. Nothing in this
    /// class sets it back to true.
    /// </summary>
    [ObservableProperty]
    private bool _UpdatablePropertyValuePlaceHolder = true;

    /// <summary>
    /// Starts as a new ChoiceItem rather than null. Its Value is the field key that
    /// SelectUpdatablePropertyValue, Valid and the update request branch on, and its Name is the
    /// label shown in the confirmation message.
    /// </summary>
    [ObservableProperty]
    private ChoiceItem _UpdatablePropertyName = new ChoiceItem();

    /// <summary>
    /// The value to apply: Name is what the user sees, and Value is the string sent as the new
    /// field value. It is reset to null when another field is chosen, and Valid refuses to run
    /// while it is null.
    /// </summary>
    [ObservableProperty]
    private ChoiceItem _UpdatablePropertyValue;

    /// <summary>
    /// Runs on any change, including the reset to null that happens when another field is chosen,
    /// so the value placeholder stays hidden from then on.
    /// </summary>
    partial void OnUpdatablePropertyValueChanged(ChoiceItem value)
    {
        this.UpdatablePropertyValuePlaceHolder = false;
    }

    /// <summary>
    /// Source for the most recent refresh. Each new RefreshProducts cancels the previous source, so
    /// only the latest fetch can reach ApplyProducts.
    /// </summary>
    private CancellationTokenSource? _RefreshCts;

    // Set once the page has appeared; until then the result of a refresh is kept for OnAppearing.
    private bool _IsViewAppeared;
    /// <summary>
    /// Holds the apply step of a refresh that finished before the page appeared. OnAppearing posts
    /// it once and clears it; a later refresh that finishes first overwrites it, so only the newest
    /// result is waiting.
    /// </summary>
    private Action? _PendingApply;

    /// <summary>
    /// Delay used for keyword typing. A keystroke inside this window cancels the wait started by
    /// the previous one.
    /// </summary>
    private const int KeywordDebounceMs = 250;

    /// <summary>
    /// Toggled by the Options command and hidden again when multi-edit mode is toggled.
    /// </summary>
    [ObservableProperty]
    private bool _OptionsVisible;

    /// <summary>
    /// The three services are stored once here and never replaced.
    /// </summary>
    public ProductListViewModel(ViewModelService viewModelService, ProductService productService, BlobDataService blobDataService) : base(viewModelService)
    {
        this._ProductService = productService;
        this._BlobDataService = blobDataService;
    }

    /// <summary>
    /// Marks the page busy before the first fetch; ApplyAndClear in RefreshProducts clears IsBusy
    /// once the rows are in. While the page is busy, keyword changes do not start searches.
    /// </summary>
    public override void Loaded()
    {
        base.Loaded();
        this.IsBusy = true;
        // The first load uses a default ProductFilters and no debounce delay.
        this.RefreshProducts(new ProductFilters(), 0);
    }

    /// <summary>
    /// Overridable hook run after any bulk selection change; the base version only recounts the
    /// selected rows.
    /// </summary>
    protected virtual void OnSelectionChanged()
    {
        this.RefreshSelectedCount();
    }

    /// <summary>
    /// Marks the view as appeared so that later refreshes apply at once, then releases a result
    /// that arrived earlier, if there is one.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        this._IsViewAppeared = true;
        if (this._PendingApply is { } pending)
        {
            // Cleared before posting so that the same pending result cannot be applied twice by a
            // second OnAppearing call.
            this._PendingApply = null;
            // Posted to the main thread rather than called directly, so the swap runs after
            // OnAppearing has returned.
            MainThread.BeginInvokeOnMainThread(pending);
        }
    }

    /// <summary>
    /// Cancels the previous refresh, then on a thread-pool task it waits for the optional debounce,
    /// builds the rows, posts the swap to the main thread, and reads each row's image afterwards.
    /// The current rows stay on screen until the swap.
    /// </summary>
    protected void RefreshProducts(ProductFilters filters, int debounceMs = 0)
    {
        // Keep the current list visible (don't Clear here): the swap happens in ApplyProducts.
        this._RefreshCts?.Cancel();
        // The field and the local variable point at the same new source. The closure keeps the
        // local one, so a later refresh that replaces the field does not change which token this
        // run checks.
        var cts = this._RefreshCts = new CancellationTokenSource();
        // The task is discarded: callers return at once, and the result only reaches the page
        // through the posted apply step.
        _ = Task.Run(async () =>
        {
            try
            {
                if (debounceMs > 0)
                {
                    // Cancelling during the delay throws OperationCanceledException, which ends
                    // this run in the empty catch before any fetch. For example, keystrokes 100 ms
                    // apart for "a", "ab" and "abc" cancel the first two waits, and only "abc" is
                    // fetched, 250 ms after the last key.
                    await Task.Delay(debounceMs, cts.Token);
                }

                // Runs on the background task, so the product query and the model construction
                // stay off the main thread.
                var models = this.BuildProductModels(filters);
                // A refresh cancelled while it was fetching throws here and never posts its rows.
                cts.Token.ThrowIfCancellationRequested();

                // Products and IsBusy are changed on the main thread only, through this post or
                // through OnAppearing.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Read on the main thread, where OnAppearing also sets it, so the check and
                    // the write do not race.
                    if (this._IsViewAppeared)
                    {
                        ApplyAndClear();
                    }
                    else
                    {
                        // Before the page appears, the apply step is parked and OnAppearing runs
                        // it later.
                        this._PendingApply = ApplyAndClear;
                    }
                });

                // Reads each row's image in the background, stopping when a newer refresh starts.
                foreach (var model in models)
                {
                    // Stops reading images as soon as a newer refresh cancels this one, so stale
                    // rows do not keep loading.
                    if (cts.Token.IsCancellationRequested) break;
                    _ = model.ImageSource;
                }

                // Shared by both paths, immediate and parked. Its cancellation check also drops a
                // result that was parked or posted before a newer refresh started.
                void ApplyAndClear()
                {
                    if (cts.Token.IsCancellationRequested) return;
                    this.ApplyProducts(models);
                    // IsBusy is cleared only when rows are actually applied, so a cancelled
                    // refresh leaves the flag as the newer refresh will set it.
                    this.IsBusy = false;
                }
            }
            catch (OperationCanceledException)
            {
            }
        });
    }

    /// <summary>
    /// Sorts the service result by product Name and wraps each product in a ProductModel bound to
    /// ItemCommand. ToList runs the query here, on the background task, rather than later on the
    /// main thread.
    /// </summary>
    private List<ProductModel> BuildProductModels(ProductFilters filters)
    {
        return this.ProductService.GetProducts(filters)
            .OrderBy(p => p.Name)
            .Select(p => new ProductModel(p) { SelectCommand = this.ItemCommand })
            .ToList();
    }

    /// <summary>
    /// Overridable swap step, always called on the main thread by ApplyAndClear.
    /// </summary>
    protected virtual void ApplyProducts(List<ProductModel> models)
    {
        // Clears the selection, swaps the rows, then restores the selection by product id.
        var selectedProductId = this.SelectedProduct?.Product.ProductId;
        // Cleared before ReplaceRange so that SelectedProduct never points at a row that has left
        // the collection during the swap.
        this.SelectedProduct = null!;
        this.Products.ReplaceRange(models);
        if (selectedProductId != null)
        {
            // If the previously selected product is not in the new list, FirstOrDefault returns
            // null and the selection stays empty.
            this.SelectedProduct = models.FirstOrDefault(m => m.Product.ProductId == selectedProductId.Value);
        }
        // Counts the rows after the swap; for example, a keyword filter that keeps 12 of 40
        // products sets TotalProduct to 12.
        this.TotalProduct = this.Products.Count;
    }

    // Rebuilds a row after an edit. The refreshed model is swapped back into the collection at
    // the same position. SelectedProduct is re-pointed at the refreshed model only if it was
    // this row. Returns the new model.
    private ProductModel ReplaceProductModel(ProductModel productModel, Product product)
    {
        // IndexOf relies on ProductModel equality. It returns -1 when the row is no longer in the
        // list, for example when a refresh replaced the list while the edit dialog was open.
        var index = this.Products.IndexOf(productModel);
        if (index < 0)
        {
            // Not in the collection: fall back to an in-place update.
            productModel.Product = product;
            return productModel;
        }

        // The new model carries over IsSelected, so the multi-edit selection and SelectedCount are
        // unchanged by the rebuild.
        var refreshed = new ProductModel(product)
        {
            IsSelected = productModel.IsSelected,
            SelectCommand = this.ItemCommand,
        };
        // Removing and inserting at the same index keeps the row where it was, even if the edit
        // changed the name that the list was sorted by.
        this.Products.RemoveAt(index);
        this.Products.Insert(index, refreshed);

        // Compared by reference, so only this exact row instance moves the selection to the
        // refreshed model.
        if (ReferenceEquals(this.SelectedProduct, productModel))
        {
            this.SelectedProduct = refreshed;
        }
        return refreshed;
    }

    // Recounts the selected rows.
    public void RefreshSelectedCount()
    {
        // Guards a null collection, which gives a count of zero.
        if (this.Products == null)
        {
            this.SelectedCount = 0;
            return;
        }
        this.SelectedCount = this.Products.Count(it => it.IsSelected);
    }

    // Row tap command of the concrete product-list page; none by default.
    protected virtual ICommand? ItemCommand => null;

    #region commands

    /// <summary>Opens the product form on a row; the saved product replaces the row.</summary>
    [RelayCommand]
    private Task EditProduct(ProductModel productModel)
        => ViewModelService.ShowProductFormDialog(productModel.Product.Name, productModel.Product, (dialogResult, product) =>
        {
            // Only a confirmed dialog that returns a product rebuilds the row; a cancelled dialog
            // leaves the row untouched.
            if (dialogResult == true && product != null)
                ReplaceProductModel(productModel, product);
        });

    /// <summary>
    /// Generates GoBackwardCommand, which awaits the service's backward navigation.
    /// </summary>
    [RelayCommand]
    private async Task GoBackward()
    {
        await this.ViewModelService.GoBackwardAsync();
    }

    /// <summary>
    /// An explicit search runs without a debounce delay.
    /// </summary>
    [RelayCommand]
    private void SearchProduct()
    {
        this.RunSearch();
    }

    // Rebuilds the filters from the current inputs and re-fetches, optionally debounced (used
    // while the keyword is being typed).
    private void RunSearch(int debounceMs = 0)
    {
        // Null inputs become empty strings, so the filters never carry null text.
        var filters = new ProductFilters() { Keywords = this.KeywordFilter ?? string.Empty };
        filters.ProductCategoryNameStartWith = this.CategoryFilter ?? string.Empty;
        filters.ProductSubCategoryNameStartWith = this.SubCategoryFilter ?? string.Empty;
        // Resets the filters if current category is ProductCategory.NoProductCategoryName.
        if (filters.ProductCategoryNameStartWith == ProductCategory.NoProductCategoryName)
        {
            filters.ProductCategoryNameStartWith = string.Empty;
            filters.ProductSubCategoryNameStartWith = string.Empty;
        }
        // A subcategory equal to "AUCUNE" clears only the subcategory prefix. For example,
        // category X with subcategory "AUCUNE" filters on category X alone.
        if (filters.ProductSubCategoryNameStartWith == "AUCUNE")
        {
            filters.ProductSubCategoryNameStartWith = string.Empty;
        }

        // Goes through RefreshProducts, so a search cancels any fetch still running and keeps the
        // current rows until the new ones arrive.
        this.RefreshProducts(filters, debounceMs);
    }

    /// <summary>
    /// Keystrokes made while IsBusy is still true from the first load do not search, so the list is
    /// not filtered until the next change or an explicit search.
    /// </summary>
    partial void OnKeywordFilterChanged(string? value)
    {
        // Re-fetch 250 ms after the last keystroke so the list follows the text. Not triggered
        // while busy.
        if (this.Products == null || this.IsBusy) return;
        this.RunSearch(KeywordDebounceMs);
    }

    /// <summary>
    /// Shows or hides the options panel on each call.
    /// </summary>
    [RelayCommand]
    private void Options()
    {
        this.OptionsVisible = !this.OptionsVisible;
    }

    /// <summary>
    /// Toggles multi-edit mode and always closes the options panel, so both are never open
    /// together.
    /// </summary>
    [RelayCommand]
    private void EditMultiple()
    {
        this.IsEditMultiple = !this.IsEditMultiple;
        this.OptionsVisible = false;
    }

    /// <summary>
    /// Leaves multi-edit mode without touching the row selection or the chosen field and value.
    /// </summary>
    [RelayCommand]
    private void CloseEditMultiple()
    {
        this.IsEditMultiple = false;
    }

    /// <summary>
    /// Offers the editable fields in a two-column dialog sorted by label. The Hors niveau and Hors
    /// CA entries depend on the configuration. Confirming a field clears any value chosen before.
    /// </summary>
    [RelayCommand]
    private void SelectUpdatablePropertyName()
    {
        // Each Value is a field key: SelectUpdatablePropertyValue branches on it, and Valid sends
        // it as the request's field name, except "Tags", which is handled locally.
        var items = new List<ChoiceItem>()
        {
            new ChoiceItem(){Name = "Disponible à la vente", Value = "Active"},
            new ChoiceItem(){Name = "Avec supplément", Value = "IsSideDishRequired"},
            new ChoiceItem(){Name = "Page supplément", Value = "SideDishPage"},
            new ChoiceItem(){Name = "Liste commentaire 1", Value = "AdjectiveCategory"},
            new ChoiceItem(){Name = "Liste commentaire 1 Oui/Non", Value = "IsAdjectiveRequired"},
            new ChoiceItem(){Name = "Liste commentaire 2", Value = "AdjectiveCategory2"},
            new ChoiceItem(){Name = "Liste commentaire 2 Oui/Non", Value = "IsAdjectiv2eRequired"},
            new ChoiceItem(){Name = "Liste commentaire 3", Value = "AdjectiveCategory3"},
            new ChoiceItem(){Name = "Liste commentaire 3 Oui/Non", Value = "IsAdjective3Required"},
            new ChoiceItem(){Name = "Catégorie", Value = "ProductSubCategoryId"},
            new ChoiceItem(){Name = "Couleur fond", Value = "BackColor"},
            new ChoiceItem(){Name = "Couleur police", Value = "ForeColor"},
            new ChoiceItem(){Name = "Hors CA", Value = "OffSales"},
            new ChoiceItem(){Name = "Image", Value = "ImageSource"},
            new ChoiceItem(){Name = "Famille", Value = "Family"},
            new ChoiceItem(){Name = "Fournisseur", Value = "Supplier"},
            new ChoiceItem(){Name = "Gratuit", Value = "IsFree"},
            new ChoiceItem(){Name = "Marque", Value = "BrandId"},
            new ChoiceItem(){Name = "Niveau 'À suivre'", Value = "AffectedLevel"},
            new ChoiceItem(){Name = "Prix de vente", Value = "StandardUnitSellPrice"},
            new ChoiceItem(){Name = "Saison", Value = "SeasonName"},
            new ChoiceItem(){Name = "Saison année", Value = "SeasonYear"},
            new ChoiceItem(){Name = "Statut produit", Value = "ProductStatus"},
            new ChoiceItem(){Name = "Type de produit", Value = "AccountingAccountGroupName"},
            new ChoiceItem(){Name = "TVA", Value = "DefaultTaxId"},
            new ChoiceItem(){Name = "Unité", Value = "UnitCode"},
            new ChoiceItem(){Name = "Prix 1", Value = "UnitPrice1"},
            new ChoiceItem(){Name = "Prix 2", Value = "UnitPrice2"},
            new ChoiceItem(){Name = "Nombre client", Value = "IsUsedForGuestCount"},
            new ChoiceItem(){Name = "Valeur nombre client", Value = "GuestValue"},
            new ChoiceItem(){Name = "Produit attaché", Value = "IsAttachedProduct"},
            new ChoiceItem(){Name = "Tags", Value = "Tags"},
        };
        // The entries are appended in groups; their order does not matter because the list is
        // sorted by Name before it is shown.
        items.AddRange(new[]
        {
            new ChoiceItem(){Name = "Impression préparation", Value = "PrintLocation"},
            new ChoiceItem(){Name = "Impression étiquette", Value = "PrintLabel"},
            new ChoiceItem(){Name = "Étiquette individuelle", Value = "IsLabelSplitQty"},
            new ChoiceItem(){Name = "Impression bon produit", Value = "PrintProductVoucher"},
            new ChoiceItem(){Name = "Bon produit individuel", Value = "IsVoucherSplitQty"},
            new ChoiceItem(){Name = "Statut prêt après réclame", Value = "IsSendStatusToReady"},
        });
        items.AddRange(new[]
        {
            new ChoiceItem(){Name = "Fidélité coeff multiplicateur", Value = "FidCoeff"},
            new ChoiceItem(){Name = "Utiliser le coeff fidélité", Value = "UseFidCoeff"},
            new ChoiceItem(){Name = "Fidélité prix en points", Value = "FidSellValue"},
        });
        items.AddRange(new[]
        {
            new ChoiceItem(){Name = "Lecture balance", Value = "IsReadBalanceRequired"},
            new ChoiceItem(){Name = "Tare à choisir", Value = "IsPromptTare"},
        });
        items.Add(new ChoiceItem(){Name = "Quantité requise", Value = "IsReadBalanceRequired"});
        // Hors niveau is offered only when the business configuration's UseComputedLevel is set.
        if (this.ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel)
        {
            items.Add(new ChoiceItem(){Name = "Hors niveau", Value = "IsOffLevel"});
        }

        // 'Hors CA' is offered according to the configuration and to the products being edited
        // (selection, else the whole loaded list).
        var productPageConfig = this.ViewModelService.SystemConfigurationStateService.GetProductPageSystemConfiguration();
        // Uses the same scope as Valid: the selected products, or every loaded product when none
        // is selected.
        var scopeProducts = this.GetSelectedProducts();
        if (scopeProducts.Count == 0) scopeProducts = this.Products.Select(it => it.Product).ToList();
        // OffSalesRules receives the configuration flag and whether any product in scope is
        // already off sales; when it returns false, the Hors CA entry is removed.
        if (!OffSalesRules.IsOptionVisible(productPageConfig.ProductPageOptions.OffSalesEnabled, scopeProducts.Any(it => it.OffSales == true)))
        {
            // Removed by its Value key, so a change to the label would not affect this step.
            items.RemoveAll(it => Equals(it.Value, "OffSales"));
        }

        // Sorted by display name.
        items = items.OrderBy(it => it.Name).ToList();
        // The dialog offers the sorted list in two columns; the callback only acts on a confirmed
        // result with a choice.
        this.ViewModelService.ShowChoiceDialog("Choisir un champ", string.Empty, string.Empty, items, columnCount: 2, callback: (dialgoResult, choice) =>
        {
            if (dialgoResult == true && choice != null)
            {
                this.UpdatablePropertyName = choice;
                // The old value may not fit the new field, so it is cleared. Valid then refuses to
                // run until a value is chosen for the new field.
                this.UpdatablePropertyValue = null!;
                this.UpdatablePropertyNamePlaceHolder = false;
            }
        });
    }

    /// <summary>
    /// Opens the value picker that matches the chosen field key. On confirmation, each branch sets
    /// UpdatablePropertyValue with a display Name and the string Value to send. Keys without a
    /// branch return without opening anything.
    /// </summary>
    [RelayCommand]
    private void SelectUpdatablePropertyValue()
    {
        // A guard for a null field; the alert is not awaited and the method returns at once.
        if (this.UpdatablePropertyName == null)
        {
            this.ViewModelService.DisplayAlertAsync("Information", "Choisir un champs en premier", "Ok");
            return;
        }

        // Ajout de tags : ouvre la boîte de dialogue multi-sélection des tags, puis l'utilisateur
        // applique les tags choisis avec "Valid".
        if (this.UpdatablePropertyName.Value == "Tags")
        {
            // Starts the asynchronous tag picker without awaiting it, so the command returns at
            // once.
            FireAndForget.Forget(this.SelectTagsValueAsync(), nameof(SelectUpdatablePropertyValue));
            return;
        }

        if (this.UpdatablePropertyName.Value == "StandardUnitSellPrice")
        {
            this.ViewModelService.ShowNumberInputDialog("Entrer le prix unitaire de vente", string.Empty, "0", true, true, false,
                (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // Name uses the current culture for display, while Value uses
                        // InvariantValue so the request gets a dot decimal: 12.5 is sent as "12.5"
                        // even where it displays as "12,5".
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.ToString(), Value = InvariantValue(value.Value) };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "BrandId")
        {
            // Both Name and Value carry the brand name, so the request for BrandId sends the brand
            // name.
            var brandChoices = this.ViewModelService.BrandService.GetBrands().Select(brd => new ChoiceItem() { Name = brd.Name, Value = brd.Name }).ToArray();
            this.ViewModelService.ShowChoiceDialog("Sélectionner la marque", string.Empty, string.Empty, brandChoices, columnCount: 2,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.Name, Value = value.Name };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "Supplier")
        {
            var supplierChoices = this.ViewModelService.SupplierService.GetSuppliers(new SupplierFilters()).Select(s => new ChoiceItem() { Name = s.Name, Value = s.Name }).ToArray();
            this.ViewModelService.ShowChoiceDialog("Sélectionner le fournisseur", string.Empty, string.Empty, supplierChoices, columnCount: 2,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // Name and Value are both taken from the choice's Value, which was built
                        // from the supplier name.
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.Value, Value = value.Value };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "SeasonName")
        {
            // The stored value is the upper-case key; choosing "Ete" stores "ETE" in both Name and
            // Value.
            var SeasonNameChoices = new[]
            {
                new ChoiceItem() { Name = "Printemps", Value = "PRINTEMPS" },
                new ChoiceItem() { Name = "Ete", Value = "ETE" },
                new ChoiceItem() { Name = "Automne", Value = "AUTOMNE" },
                new ChoiceItem() { Name = "Hiver", Value = "HIVER" },
            };
            this.ViewModelService.ShowChoiceDialog("Sélectionner la saison", string.Empty, string.Empty, SeasonNameChoices, columnCount: 2,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.Value, Value = value.Value };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "SeasonYear")
        {
            // Six years around the current one: for a current year Y, the choices run from Y-3 to
            // Y+2, each shown and sent as the same string.
            var yearChoices = new[]
            {
                new ChoiceItem() { Name = (DateTime.Now.Year - 3).ToString(), Value = (DateTime.Now.Year - 3).ToString() },
                new ChoiceItem() { Name = (DateTime.Now.Year - 2).ToString(), Value = (DateTime.Now.Year - 2).ToString() },
                new ChoiceItem() { Name = (DateTime.Now.Year - 1).ToString(), Value = (DateTime.Now.Year - 1).ToString() },
                new ChoiceItem() { Name = (DateTime.Now.Year).ToString(), Value = (DateTime.Now.Year).ToString() },
                new ChoiceItem() { Name = (DateTime.Now.Year + 1).ToString(), Value = (DateTime.Now.Year + 1).ToString() },
                new ChoiceItem() { Name = (DateTime.Now.Year + 2).ToString(), Value = (DateTime.Now.Year + 2).ToString() },
            };
            this.ViewModelService.ShowChoiceDialog("Sélectionner l'année", string.Empty, string.Empty, yearChoices, columnCount: 2,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.Value, Value = value.Value };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "BackColor")
        {
            this.ViewModelService.ShowColorSelectDialog("Choisir une couleur", string.Empty, (dialogResult, color) =>
            {
                if (dialogResult && color != null)
                {
                    // Choosing the TouchImage.Aucun entry keeps its label for display but sends a
                    // null Value. Valid only checks that UpdatablePropertyValue itself is set, so
                    // this null passes through to the request.
                    if (TouchImage.Aucun.Name == color)
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = color, Value = null! };
                    }
                    else
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = color, Value = color };
                    }
                }
            }, null);
            return;
        }

        if (this.UpdatablePropertyName.Value == "ForeColor")
        {
            // Same handling as BackColor, including the null Value sent for the Aucun entry.
            this.ViewModelService.ShowColorSelectDialog("Choisir une couleur", string.Empty, (dialogResult, color) =>
            {
                if (dialogResult && color != null)
                {
                    if (TouchImage.Aucun.Name == color)
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = color, Value = null! };
                    }
                    else
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = color, Value = color };
                    }
                }
            }, null);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsFree")
        {
            // Boolean fields send the strings "true" and "false", not bool values.
            var choices = new[]
            {
                new ChoiceItem() { Name = "Gratuit", Value = "true" },
                new ChoiceItem() { Name = "Pas gratuit", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "Active")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Active", Value = "true" },
                new ChoiceItem() { Name = "Non active", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "OffSales")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Hors CA", Value = "true" },
                new ChoiceItem() { Name = "Pas hors CA", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "ProductStatus")
        {
            // The only status offered is the one labelled Supprime, sent as "2".
            var choices = new[]
            {
                new ChoiceItem() { Name = "Supprime", Value = "2" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "DefaultTaxId")
        {
            // The label joins the tax name and its rate in the "p" percent format, which depends
            // on the culture; a rate of 0.2 displays as twenty percent. The Value sent is the
            // TaxId as a string.
            var choices = this.ViewModelService.TaxService.GetTaxes().Select(tax => new ChoiceItem() { Name = tax.Name + " : " + tax.Value.ToString("p"), Value = tax.TaxId.ToString() });
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "PrintLocation")
        {
            // A multi-selection dialog is used because several preparation points can be combined
            // into one value.
            var choices = PrinterNameConverter.Selectables();
            this.ViewModelService.ShowMultiSelectionDialog("Choisir les points de préparations", string.Empty, choices.ToList(), columnsCount: 2, callback: (choiceResult, selectedChoices) =>
            {
                if (choiceResult == true && selectedChoices is not null)
                {
                    // Starts at the zero value of the enum, so confirming with nothing selected
                    // sends "0".
                    var selectedEnum = default(EPrintLocation);
                    foreach (var choice in selectedChoices)
                    {
                        if (choice.Tag != null)
                        {
                            // Choices are combined with a bitwise OR; for example, choices tagged
                            // with flags 1 and 2 produce 3. Choices without a Tag are skipped.
                            selectedEnum |= (EPrintLocation)choice.Tag;
                        }
                    }
                    // Value is the integer of the combined flags as a string; Name is the enum's
                    // own text for that combination.
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = selectedEnum.ToString(), Value = ((int)selectedEnum).ToString() };
                }
            });

            return;
        }

        if (this.UpdatablePropertyName.Value == "AdjectiveCategory" ||
            this.UpdatablePropertyName.Value == "AdjectiveCategory2" ||
            this.UpdatablePropertyName.Value == "AdjectiveCategory3"
            )
        {
            // Each comment category appears as a selectable item whose Name and Value are the
            // category text.
            var choices = this.ViewModelService.ProductAdjectiveService.GetCategories(true).Select(cat => new SelectableItem() { Name = cat, Value = cat }).ToList();
            this.ViewModelService.ShowMultiSelectionDialog("Choisir 1 ou plusieurs catégories de commentaire", string.Empty, choices, columnsCount: 2, callback: (choiceResult, selectedChoices) =>
            {
                if (choiceResult == true && selectedChoices is not null)
                {
                    // Joins the chosen categories with commas
                    var categories = string.Join(", ", selectedChoices.Select(it => it.Name));
                    // Name and Value hold the same joined text; for example, categories A and B
                    // give "A, B".
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = categories, Value = categories };
                }
            });

            return;
        }

        // Four boolean keys share one Oui/Non dialog, which sends "true" or "false".
        if (this.UpdatablePropertyName.Value == "IsSideDishRequired" ||
            this.UpdatablePropertyName.Value == "IsAdjectiveRequired" ||
            this.UpdatablePropertyName.Value == "IsAdjectiv2eRequired" ||
            this.UpdatablePropertyName.Value == "IsAdjective3Required"
            )
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "AccountingAccountGroupName")
        {
            // Name and Value both carry the group name, so the request sends the name.
            var choices = ProductAccountingAccountGroup.ProductAccountingAccountGroups.Select(it => new ChoiceItem() { Name = it.Name, Value = it.Name });
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "AffectedLevel")
        {
            // Each level carries its number twice: Value as a string for the request, and Tag as
            // an int read by the callback.
            var choices = new[]
            {
                new ChoiceItem() { Name = "En direct", Value = "0", Tag = 0},
                new ChoiceItem() { Name = "A suivre 1", Value = "1", Tag = 1},
                new ChoiceItem() { Name = "A suivre 2", Value = "2", Tag = 2},
                new ChoiceItem() { Name = "A suivre 3", Value = "3", Tag = 3},
                new ChoiceItem() { Name = "A suivre 4", Value = "4", Tag = 4},
                new ChoiceItem() { Name = "A suivre 5", Value = "5", Tag = 5},
                new ChoiceItem() { Name = "A suivre 6", Value = "6", Tag = 6},
            };
            this.ViewModelService.ShowChoiceDialog("Choisir un niveau (a suivre)", message: string.Empty, initialValue: string.Empty, columnCount: 2, callback: (dialogResult, value) =>
            {
                // Acts only when the chosen item has a Tag, which every listed choice has.
                if (dialogResult == true && value != null && value.Tag is not null)
                {
                    int? selectedLevel = (int)value.Tag;
                    if (selectedLevel.Value < 0)
                    {
                        selectedLevel = null;
                    }
                    // Value is the level number as a string; for example, "A suivre 2" sends "2".
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = value.ToString(), Value = selectedLevel.HasValue ? selectedLevel.ToString() : "" };
                }
            }, choices: choices);

            return;
        }

        if (this.UpdatablePropertyName.Value == "SideDishPage")
        {
            // Page names are de-duplicated and sorted, so two pages with the same name appear
            // once.
            var choices = this.ViewModelService.ProductPageService.GetSideDishProductPages().Select(pp => pp.Name).Distinct().OrderBy(name => name).Select(name => new ChoiceItem() { Name = name, Value = name }).ToArray();
            this.ViewModelService.ShowChoiceDialog("Choisir la page de supplements", string.Empty, string.Empty, choices, columnCount: 2,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.Name, Value = value.Value };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "Family")
        {
            return;
        }

        if (this.UpdatablePropertyName.Value == "UnitCode")
        {
            // Each unit code is used as both label and sent value.
            var choices = UnitCode.GetCodes().Select(it => new ChoiceItem() { Name = it, Value = it }).ToArray();
            this.ViewModelService.ShowChoiceDialog("Sélectionner une unité", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "UseFidCoeff")
        {
            // Oui sends "true" and Non sends "false", like the other boolean fields.
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Utiliser le coefficient multiplicateur de fidélité", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "FidCoeff")
        {
            this.ViewModelService.ShowNumberInputDialog("Entrer le coefficient multiplicateur de fidélité", string.Empty, string.Empty, true, false, false,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // The coefficient is sent with an invariant decimal point through
                        // InvariantValue, for example 1.5 as "1.5".
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.ToString(), Value = InvariantValue(value.Value) };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "FidSellValue")
        {
            this.ViewModelService.ShowNumberInputDialog("Entrer le prix en points de fidélité", string.Empty, string.Empty, false, false, false,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // Decimals are not offered, and the cast drops any fractional part, for
                        // example 12.9 becomes "12".
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = ((int)value.Value).ToString(), Value = ((int)value.Value).ToString() };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "UnitPrice1")
        {
            this.ViewModelService.ShowNumberInputDialog("Entrer le prix 1", string.Empty, string.Empty, true, true, false,
                (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // The cast is equivalent to value.Value here because null was ruled out
                        // above; the price is sent with an invariant decimal point.
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.ToString(), Value = InvariantValue((double)value) };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "UnitPrice2")
        {
            this.ViewModelService.ShowNumberInputDialog("Entrer le prix 2", string.Empty, string.Empty, true, true, false,
                (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // Same handling as Prix 1: displayed in the current culture and sent in
                        // invariant form.
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = value.ToString(), Value = InvariantValue((double)value) };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsLabelSplitQty")
        {
            // The remaining Oui/Non fields differ only in their dialog title; each sends "true" or
            // "false".
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Étiquette individuelle", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "PrintLabel")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Impression étiquette", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsVoucherSplitQty")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Bon produit individuel", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "PrintProductVoucher")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Impression bon produit", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsUsedForGuestCount")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Nombre de clients", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "GuestValue")
        {
            this.ViewModelService.ShowNumberInputDialog("Entrer la valeur en nombre de clients", string.Empty, string.Empty, false, false, false,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value != null)
                    {
                        // The cast drops any fractional part, so 2.7 is stored and sent as "2".
                        this.UpdatablePropertyValue = new ChoiceItem() { Name = ((int)value.Value).ToString(), Value = ((int)value.Value).ToString() };
                    }
                });
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsReadBalanceRequired")
        {
            // A Oui/Non choice for this key, sent as "true" or "false".
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsPromptTare")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir la tare avant la pesée ?", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsAttachedProduct")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Produit attaché", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsSendStatusToReady")
        {
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("STATUS PRET APRES RECLAME", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }

        if (this.UpdatablePropertyName.Value == "IsOffLevel")
        {
            // This key is only offered when UseComputedLevel is set; its values are "true" and
            // "false".
            var choices = new[]
            {
                new ChoiceItem() { Name = "Oui", Value = "true" },
                new ChoiceItem() { Name = "Non", Value = "false" },
            };
            this.ViewModelService.ShowChoiceDialog("Choisir une valeur", message: string.Empty, initialValue: string.Empty, columnCount: 1, callback: (choiceResult, choice) =>
            {
                if (choiceResult == true && choice != null)
                {
                    this.UpdatablePropertyValue = new ChoiceItem() { Name = choice.Name, Value = choice.Value };
                }
            }, choices: choices);
            return;
        }
    }

    // Opens the tag multi-selection dialog: UpdatablePropertyValue's Value carries the
    // comma-separated tag codes, its Name the joined display names. Tags are loaded on dialog
    // open only if they haven't been loaded yet. Nothing is set if the library is empty.
    private async Task SelectTagsValueAsync()
    {
        // The tag library is loaded from the API the first time only; later calls reuse what
        // LabelService already holds.
        if (!this.ViewModelService.LabelService.IsLabelsLoaded)
        {
            await this.ViewModelService.LabelService.LoadLabelsApiAsync();
        }
        // Each tag becomes a selectable item whose Value is the tag code and whose Name is its
        // label.
        var choices = this.ViewModelService.LabelService.GetNamedLabels()
            .Select(l => new SelectableItem { Value = l.Code!, Name = l.Name! })
            .ToList();
        // With an empty library the user is told so and no dialog opens, so the previous value
        // stays.
        if (choices.Count == 0)
        {
            await this.ViewModelService.DisplayInformationAsync("Aucun tag disponible dans la bibliothèque");
            return;
        }
        await this.ViewModelService.ShowMultiSelectionDialog("Sélectionner les tags à ajouter", string.Empty, choices, columnsCount: 2,
            callback: (dialogResult, selectedItems) =>
            {
                // A cancelled dialog or an empty selection leaves the previous value in place.
                if (dialogResult != true || selectedItems == null || selectedItems.Count == 0)
                {
                    return;
                }
                // Name joins the labels with ", " for display, while Value joins the codes with
                // "," only; for example, codes T1 and T2 give "T1,T2", which
                // AddTagsToProductsAsync splits back.
                this.UpdatablePropertyValue = new ChoiceItem()
                {
                    Name = string.Join(", ", selectedItems.Select(it => it.Name)),
                    Value = string.Join(",", selectedItems.Select(it => it.Value)),
                };
            });
    }

    [GeneratedRegex(@"\W+")]
    private static partial Regex MyRegex();

    // "Tags" update is additive: the chosen tags are merged with each product's existing tags,
    // then saved in one bulk call. The per-product tags are loaded first if not loaded yet.
    private async Task AddTagsToProductsAsync(List<Product> products, string tagCodes)
    {
        // RemoveEmptyEntries drops blanks, so "T1,,T2" gives T1 and T2, and an empty string gives
        // no codes.
        var chosenCodes = tagCodes.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        // Existing product tags are fetched only once; later calls reuse the cached lookup.
        if (!this.ViewModelService.LabelService.IsProductLabelsLoaded)
        {
            await this.ViewModelService.LabelService.LoadProductLabelsApiAsync();
        }
        // Maps product id to that product's current tag codes; products missing from the lookup
        // start with an empty list.
        var lookup = this.ViewModelService.LabelService.GetProductLabelCodesLookup();
        // Union keeps the existing codes and adds the new ones without duplicates; for example,
        // existing A,B plus chosen B,C gives A,B,C.
        var labelCodesByProductId = products.ToDictionary(
            p => p.ProductId,
            p => (lookup.TryGetValue(p.ProductId, out var existing) ? existing : new List<string>()).Union(chosenCodes).ToList());
        // One call saves the merged code lists of every product in scope.
        var result = await this.ViewModelService.LabelService.SaveProductLabelsApiAsync(labelCodesByProductId);
        if (result.IsSuccess)
        {
            // The success popup is not awaited.
            this.ViewModelService.ShowPopupAsync("Modifications effectuées avec succès", 2000, "#323232", "White");
        }
        else
        {
            // Shows the service's error message, or the generic error text when there is none.
            await this.ViewModelService.DisplayInformationAsync(result.ErrorMessage ?? AppRes.Error);
        }
    }

    /// <summary>
    /// Sends one bulk update for the request's products and field. On success it rebuilds the
    /// affected rows; on failure it offers a retry that re-runs this whole method.
    /// </summary>
    private async Task UpdateProductRequest(UpdateProductRequest updateProductRequest)
    {
        // Bulk price changes are checked against the user's permissions.
        if (updateProductRequest.FieldName == "StandardUnitSellPrice" ||
            updateProductRequest.FieldName == "UnitPrice1" ||
            updateProductRequest.FieldName == "UnitPrice2")
        {
            // Only the three price fields go through this permission call with the bulk-price key;
            // every other field skips it.
            this.ViewModelService.UserPermissions.Observe(UserPermission.GetAdminPage, true, "Product.BulkPrice");
        }

        // CallApiAsync runs the API call with a busy message; its success callback receives the
        // response and its error callback receives the message and the error.
        await this.CallApiAsync(() => this.ProductService.UpdateProductsApiAsync(updateProductRequest), "UpdateProductRequest",
           async data =>
           {
               // Rebuilds each edited row from the saved product.
               foreach (var pid in updateProductRequest.ProductIds)
               {
                   // Each product is re-read from ProductService after the save, so the rebuilt
                   // row shows the stored values.
                   var newProduct = this.ProductService.GetProduct(pid);
                   var productModel = this.Products.FirstOrDefault(it => it.Product.ProductId == pid);
                   // Ids whose row or product is not found are skipped, for example after a
                   // refresh removed the row.
                   if (productModel != null && newProduct != null)
                   {
                       this.ReplaceProductModel(productModel, newProduct);
                   }
               }

               this.ViewModelService.ShowPopupAsync("Modifications effectuées avec succès", 2000, "#323232", "White");
           },
           (errorMessage, error) =>
           {
               // Lets the user retry a failed update.
               this.ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, dialogResult =>
               {
                   // GetValueOrDefault treats a null result as a refusal, so only an explicit yes
                   // retries.
                   if (dialogResult.GetValueOrDefault())
                   {
                       // The retry resends the same request object, so it repeats the permission
                       // step and the row rebuild.
                       FireAndForget.Forget(this.UpdateProductRequest(updateProductRequest), nameof(UpdateProductRequest));
                   }
               });
           },
           isBusy: true, busyMessage: AppRes.Loading
        );
    }

    /// <summary>
    /// Formats with the invariant culture so decimals always use a dot, whatever the device
    /// language.
    /// </summary>
    private static string InvariantValue(double value)
        => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Checks that there is a scope and a value, asks for confirmation with the field label and the
    /// product count, then either merges tags or sends a bulk update.
    /// </summary>
    [RelayCommand]
    private void Valid()
    {
        var selectedProducts = this.GetSelectedProducts();
        if (selectedProducts.Count == 0)
        {
            // With nothing selected, the update applies to every loaded row, which means the
            // current filtered list.
            selectedProducts = this.Products.Select(it => it.Product).ToList();
        }
        // Reached only when the list itself is empty.
        if (selectedProducts.Count == 0)
        {
            _ = this.ViewModelService.DisplayInformationAsync("Aucun produit disponible");
            return;
        }
        // Checks the value object only; a value whose Value is null, as with a color set to Aucun,
        // still passes.
        if (this.UpdatablePropertyValue == null)
        {
            _ = this.ViewModelService.DisplayInformationAsync("Veuillez Choisir une valeur");
            return;
        }
        // The confirmation shows the field's display label, not its key; for example, 3 selected
        // rows produce a message about "Prix 1" on 3 products.
        var field = this.UpdatablePropertyName.Name;
        var count = selectedProducts.Count;
        this.ViewModelService.ShowConfirmDialog("Confirmation",
            $"Vous êtes sur le point d'appliquer \"{field}\" sur {count} produit(s).\n\nVoulez-vous continuer ?",
            null, "Non", "Oui",
            dialogResult =>
            {
                // Anything other than an explicit true, including a dismissed dialog, stops here.
                if (dialogResult != true)
                {
                    return;
                }
                // "Tags" is additive: it merges the chosen tags with each product's existing
                // tags before a single bulk save, instead of the per-property update.
                if (this.UpdatablePropertyName.Value == "Tags")
                {
                    // The tag merge is started without awaiting; an empty Value becomes an empty
                    // code list.
                    _ = this.AddTagsToProductsAsync(selectedProducts, this.UpdatablePropertyValue.Value ?? string.Empty);
                    return;
                }
                // The request carries the product ids, the field key and the string value exactly
                // as chosen.
                var updateProductRequest = new UpdateProductRequest(selectedProducts.Select(it => it.ProductId).ToList(),
                    this.UpdatablePropertyName.Value,
                    this.UpdatablePropertyValue.Value);

                FireAndForget.Forget(this.UpdateProductRequest(updateProductRequest), nameof(Valid));
            });
    }

    /// <summary>
    /// Returns the Product of each selected row in list order, or an empty list when none is
    /// selected.
    /// </summary>
    private List<Product> GetSelectedProducts()
    {
        List<Product> selectedProducts = [];
        foreach (ProductModel model in this.Products)
        {
            if (model.IsSelected)
            {
                selectedProducts.Add(model.Product);
            }
        }
        return selectedProducts;
    }

    #endregion
}
