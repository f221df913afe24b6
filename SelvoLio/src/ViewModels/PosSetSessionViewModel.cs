using System.Collections.ObjectModel;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

/// <summary>Brouillon d'élément de formule : vignette simple ou bloc set éditable.</summary>
public sealed class PosSetDraftEntry(
    Product product,
    string name,
    double qty,
    bool isExisting,
    bool canChangeQty,
    Func<PosSalesOrderDetailSetOverlayViewModel> create,
    Func<List<AddSalesOrderDetailInfo>, double, Task> commit,
    Func<Task>? discard = null,
    Func<Task>? remove = null)
{
    private readonly Func<PosSalesOrderDetailSetOverlayViewModel> _Create = create;
    private readonly Func<List<AddSalesOrderDetailInfo>, double, Task> _Commit = commit;
    private readonly Func<Task>? _Discard = discard;
    private readonly Func<Task>? _Remove = remove;
    private readonly double _Qty = qty;
    private PosSalesOrderDetailSetOverlayViewModel? _Vm;

    public Product Product { get; } = product;

    public string Name { get; } = name;

    /// <summary>Élément déjà en commande : son retrait est réel et reporté à la validation.</summary>
    public bool IsExisting { get; } = isExisting;

    public bool CanChangeQty { get; } = canChangeQty;

    /// <summary>Raccord de la session : applique la politique des items imposés à chaque set chargé.</summary>
    internal Action<PosSetDraftEntry, PosSalesOrderDetailSetOverlayViewModel>? Attach { get; set; }

    /// <summary>Le vm est construit au premier affichage : chaque set chargé interroge l'API.</summary>
    public PosSalesOrderDetailSetOverlayViewModel Vm
    {
        get
        {
            if (_Vm == null)
            {
                // Attach must run right after creation so the session wiring is in place before
                // the caller touches the vm.
                _Vm = _Create();
                Attach?.Invoke(this, _Vm);
            }
            return _Vm;
        }
    }

    /// <summary>
    /// False until Vm is first read, so Qty, IsComplete and IsDirty fall back to the constructor
    /// values and no set request has been made.
    /// </summary>
    public bool IsLoaded => _Vm != null;

    /// <summary>
    /// Once loaded, the quantity edited in the set wins over the quantity given at creation.
    /// </summary>
    public double Qty => _Vm?.MainQty ?? _Qty;

    /// <summary>Non chargé : l'élément de commande fait foi.</summary>
    public bool IsComplete => _Vm?.IsComplete ?? IsExisting;

    public bool IsDirty => _Vm?.IsDirty ?? false;

    internal bool CanRemoveFromOrder => _Remove != null;

    /// <summary>
    /// Reading Vm here forces a load, so committing an entry never shown still builds it through
    /// _Create.
    /// </summary>
    internal Task CommitAsync() => _Commit(Vm.BuildDetails(), Vm.MainQty);

    internal Task DiscardAsync() => _Discard?.Invoke() ?? Task.CompletedTask;

    internal Task RemoveAsync() => _Remove?.Invoke() ?? Task.CompletedTask;
}

/// <summary>
/// Session de saisie des formules : un set = un produit IsSetRequired. Chaque élément est chargé
/// puis complété dans une page. Une carte par élément en tête de page ; ✓ valide le set affiché
/// et passe au suivant, et à la validation du dernier tout part d'un lot.
/// </summary>
public partial class PosSetSessionViewModel : ObservableObject
{
    private readonly ViewModelService _ViewModelService;
    private readonly PosContext _PosContext;
    private readonly Func<Product, PosSetDraftEntry?> _NewDraft;
    private readonly Func<Product, bool> _IsIndividual;
    private readonly Action _Close;
    private readonly List<PosSetDraftEntry> _Removed = [];
    private bool _IsClosed;

    [ObservableProperty]
    private PosSetDraftEntry? _Current;

    [ObservableProperty]
    private bool _IsListVisible;

    [ObservableProperty]
    private bool _IsPickerVisible;

    public ObservableCollection<PosSetDraftEntry> Entries { get; } = [];

    public PosSetSessionViewModel(ViewModelService viewModelService, PosContext posContext,
        PosAppearanceConfig posAppearanceConfig, Func<Product, PosSetDraftEntry?> newDraft,
        Func<Product, bool> isIndividual, Action close)
    {
        _ViewModelService = viewModelService;
        _PosContext = posContext;
        PosAppearanceConfig = posAppearanceConfig;
        _NewDraft = newDraft;
        _IsIndividual = isIndividual;
        _Close = close;
    }

    public PosAppearanceConfig PosAppearanceConfig { get; }

    public int CompletedCount => Entries.Count(entry => entry.IsComplete);

    public bool AreAllComplete => Entries.All(entry => entry.IsComplete);

    /// <summary>Toutes les formules actives de l'enseigne, triées par nom.</summary>
    public IReadOnlyList<Product> Formulas
    {
        get
        {
            return [..
                _ViewModelService.ConfigDataStore.GetConfigObject().Products
                    .Where(product => product.IsSetRequired && product.IsActive == true
                        && product.ProductStatus != EProductStatus.NotAvailable)
                    .OrderBy(product => product.Name)];
        }
    }

    /// <summary>Ajoute l'élément et l'affiche s'il est le premier.</summary>
    public void Add(PosSetDraftEntry entry)
    {
        // Set before the entry can be shown, because Vm runs Attach only on the first load.
        entry.Attach = Attach;
        Entries.Add(entry);

        if (Current == null)
        {
            Current = entry;
        }
    }

    /// <summary>Sélectionne un élément : un set se charge ici au premier affichage.</summary>
    public void Select(PosSetDraftEntry entry)
    {
        // Forces the load before Current changes, so the page never binds to an entry with no vm.
        _ = entry.Vm;
        Current = entry;
        IsListVisible = false;
        IsPickerVisible = false;
        Refresh();
    }

    /// <summary>Les coches se recalculent quand un set devient valide (NotifyValid).</summary>
    public void Refresh()
    {
        OnPropertyChanged(nameof(CompletedCount));
        OnPropertyChanged(nameof(AreAllComplete));
    }

    /// <summary>Raccorde la session à un vm de set : ✓/✕, actions de l'élément et politique des items.</summary>
    private void Attach(PosSetDraftEntry entry, PosSalesOrderDetailSetOverlayViewModel draft)
    {
        draft.AttachSession(
            (ok, drafts) => { if (ok) _ = OnDraftValidatedAsync(); else _ = CancelAsync(); },
            () => RemoveEntry(entry),
            _IsIndividual(entry.Product) ? () => _ = AddFormulaAsync(entry.Product) : null,
            entry.CanChangeQty,
            extra => HasStockAsync(entry.Product, extra));
    }

    /// <summary>Élément suivant, en boucle. Un set ne valide pas tout seul : c'est ✓ qui passe au suivant.</summary>
    [RelayCommand]
    private void Next()
    {
        if (Current == null)
        {
            return;
        }

        // With several entries, Next cycles through the cards, wrapping from the last back to the
        // first; with one, it steps inside the set instead.
        if (Entries.Count > 1)
        {
            // Example: with 3 entries and Current at index 2, (2 + 1) % 3 selects index 0.
            Select(Entries[(Entries.IndexOf(Current) + 1) % Entries.Count]);
            return;
        }

        Current.Vm.NextStepCommand.Execute(null);
    }

    /// <summary>✓ : valide le set affiché, qui notifie sa vignette puis passe au suivant.</summary>
    [RelayCommand]
    private void Validate() => Current?.Vm.ValidCommand.Execute(null);

    private async Task OnDraftValidatedAsync()
    {
        // The first incomplete entry is picked rather than the next in order, so skipped sets are
        // revisited before the batch goes out.
        PosSetDraftEntry? next = Entries.FirstOrDefault(entry => !entry.IsComplete);

        if (next != null)
        {
            Select(next);
            return;
        }

        // Reached only when every entry is complete.
        await CommitAsync();
    }

    [RelayCommand]
    private void ShowList()
    {
        IsPickerVisible = false;
        IsListVisible = !IsListVisible;
    }

    [RelayCommand]
    private void ShowPicker()
    {
        IsListVisible = false;
        IsPickerVisible = !IsPickerVisible;
    }

    [RelayCommand]
    private Task PickFormula(Product product) => AddFormulaAsync(product);

    public async Task AddFormulaAsync(Product product)
    {
        // The check runs before the draft is created, so a refused product leaves no entry and
        // nothing to discard.
        if (!await HasStockAsync(product, 1))
        {
            return;
        }

        PosSetDraftEntry? entry = _NewDraft(product);

        if (entry == null)
        {
            return;
        }

        Add(entry);
        Select(entry);
    }

    /// <summary>Somme prise par les formules déjà en main : vaut pour l'ajout et l'incrément.</summary>
    private Task<bool> HasStockAsync(Product product, double extra) => HasStockAsync(
        _ViewModelService, _PosContext, PosAppearanceConfig, product,
        Entries.Where(entry => !entry.IsExisting && entry.Product.ProductId == product.ProductId)
               .Sum(entry => entry.Qty) + extra);

    /// <summary>
    /// Un set est l'unité commandée en kiosque : la quantité chargée vaut sa valeur telle
    /// qu'un serveur la prendrait, ses items n'étant que du détail.
    /// </summary>
    public static async Task<bool> HasStockAsync(ViewModelService viewModelService,
        PosContext posContext, PosAppearanceConfig posAppearanceConfig, Product product, double quantity)
    {
        OpSalesOrder? salesOrder = posContext.OpSalesOrder;

        // No current order means no check and the add is allowed; a result of 0 or more passes,
        // and only a negative result refuses.
        if (salesOrder == null || await viewModelService.SalesOrderService.CheckQty(salesOrder, product.ProductId, quantity, false) is not < 0)
        {
            return true;
        }

        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        await viewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
            french ? "STOCK INSUFFISANT" : "INSUFFICIENT STOCK",
            french ? "La formule n'est plus disponible : elle n'a pas été ajoutée."
                   : "The set is no longer available: it was not added.", null, "OK", null,
            posAppearanceConfig.General?.Palette);
        return false;
    }

    /// <summary>
    /// Un élément neuf est aussitôt défait ; un élément de commande est marqué au lieu de supprimé.
    /// La dernière carte retirée ferme la session.
    /// </summary>
    private void RemoveEntry(PosSetDraftEntry entry)
    {
        int index = Entries.IndexOf(entry);

        if (index < 0)
        {
            return;
        }

        // Removed before discarding, so a new entry leaves the list even if its discard fails
        // later.
        Entries.RemoveAt(index);

        if (entry.IsExisting)
        {
            _Removed.Add(entry);
        }
        else
        {
            // Not awaited: the discard runs in the background while the next card is shown.
            _ = entry.DiscardAsync();
        }

        // With no card left, the session commits instead of cancelling, so removals of order
        // entries marked in _Removed are still applied.
        if (Entries.Count == 0)
        {
            Current = null;
            _ = CommitAsync();
            return;
        }

        // The entry that took the removed slot is shown, or the new last one when the last card
        // was removed.
        Select(Entries[Math.Min(index, Entries.Count - 1)]);
    }

    /// <summary>Annulation : aucun bloc neuf ne part, les matières prises sont rendues.</summary>
    public async Task CancelAsync()
    {
        // The validation callback, removal and cancel can all end the session; the flag lets only
        // the first one run.
        if (_IsClosed)
        {
            return;
        }

        // Overlays close before the awaited discards, so the kiosk is not held up by them.
        Close();

        foreach (PosSetDraftEntry entry in Entries.Where(entry => !entry.IsExisting))
        {
            await entry.DiscardAsync();
        }
    }

    /// <summary>
    /// Validation : chaque élément reporté part en une commande, puis les retraits d'un élément
    /// de commande sont appliqués.
    /// </summary>
    private async Task CommitAsync()
    {
        if (_IsClosed)
        {
            return;
        }

        // Closed first so a second callback arriving during the awaits returns at once.
        Close();
        List<string> failed = [];

        // New entries are always sent; an order entry only if its loaded set was edited.
        foreach (PosSetDraftEntry entry in Entries.Where(entry => !entry.IsExisting || entry.IsDirty))
        {
            // One failed set does not stop the others; its name is collected for a single message
            // at the end.
            try
            {
                await entry.CommitAsync();
            }
            catch (Exception ex)
            {
                _ViewModelService.Logger.LogError(ex, "Formule {Name} non posée", entry.Name);
                failed.Add(entry.Name);
            }
        }

        // Removals run after the additions.
        foreach (PosSetDraftEntry entry in _Removed)
        {
            try
            {
                await entry.RemoveAsync();
            }
            catch (Exception ex)
            {
                _ViewModelService.Logger.LogError(ex, "Formule {Name} non posée", entry.Name);
                failed.Add(entry.Name);
            }
        }

        if (failed.Count > 0)
        {
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            await _ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning,
                french ? "FORMULES NON POSÉES" : "SETS NOT ADDED", string.Join("\n", failed),
                null, "OK", null, PosAppearanceConfig.General?.Palette);
        }
    }

    /// <summary>Ferme les overlays et marque la session terminée.</summary>
    private void Close()
    {
        _IsClosed = true;
        _Close();
    }
}
