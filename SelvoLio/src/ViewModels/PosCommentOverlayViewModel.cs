using System.Collections.ObjectModel;
using SelvoLio.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel du panneau de commentaires POS
/// </summary>
public partial class PosCommentOverlayViewModel : BaseViewModel
{
    /// <summary>Référence au service ViewModel étendu</summary>
    private readonly Views.ViewModelService _ViewModelService;
    /// <summary>Callback recevant le résultat (accepté + commentaires par ligne)</summary>
    private readonly Action<bool, string[][]> _Callback;

    /// <summary>Nombre de lignes/unités du produit saisi</summary>
    public int LineCount { get; }

    /// <summary>Ligne (unité) actuellement éditée</summary>
    public int CurrentLine { get; private set; }

    /// <summary>Commentaires de chaque ligne ; la ligne courante est dans <see cref="PendingComments"/></summary>
    private readonly List<List<string>> _LineComments;

    /// <summary>Commentaires existants au moment de l'ouverture (pour détecter des changements)</summary>
    private readonly string[] _InitialComments;

    /// <summary>Catégories obligatoires imposées par le produit (null = comportement libre)</summary>
    private readonly IReadOnlyList<string> _RequiredCategories;
    /// <summary>Vrai quand chaque unité doit porter les catégories imposées</summary>
    public bool IsStrict { get; }

    /// <summary>Contexte POS</summary>
    public PosContext PosContext { get; }

    /// <summary>Configuration d'apparence POS</summary>
    public PosAppearanceConfig PosAppearanceConfig { get; }

    /// <summary>Configuration de l'apparence du bouton de fermeture</summary>
    public Brimera.Objects.UIConfig.UIImageButtonConfig CloseButtonConfig
        => PosAppearanceConfig?.General?.CloseButton;

    /// <summary>Vrai si le panneau est visible</summary>
    [ObservableProperty]
    private bool _IsVisible;

    /// <summary>Nom du produit courant</summary>
    [ObservableProperty]
    private string _ProductName = string.Empty;

    /// <summary>Contexte de la ligne courante (quantité · prix)</summary>
    [ObservableProperty]
    private string _ContextText = string.Empty;

    /// <summary>Quantité texte (grand)</summary>
    public string QuantityText { get; private set; } = string.Empty;
    /// <summary>Prix unitaire texte</summary>
    public string PriceText { get; private set; } = string.Empty;

    /// <summary>Onglets de catégories</summary>
    [ObservableProperty]
    private ObservableCollection<PosCategoryTabModel> _Categories = new();

    /// <summary>Catégorie active</summary>
    [NotifyPropertyChangedFor(nameof(CategoryInfoText))]
    [ObservableProperty]
    private PosCategoryTabModel _SelectedCategory;

    /// <summary>Commentaires en cours (chips)</summary>
    [ObservableProperty]
    private ObservableCollection<PosChipModel> _PendingComments = new();

    /// <summary>Préfixe sélectionné (AVEC / SANS / vide)</summary>
    [ObservableProperty]
    private string _SelectedPrefix = string.Empty;

    /// <summary>Nombre de commentaires en cours</summary>
    public int PendingCount => PendingComments.Count;

    /// <summary>Nombre d'occurrences appliquées pour une adjective</summary>
    public int AppliedCountOf(PosToggleItemModel item) =>
        item == null ? 0 : PendingComments.Count(c => IsChipOf(c.Text, item.Name));

    /// <summary>Texte d'information de la catégorie courante</summary>
    public string CategoryInfoText =>
        $"{SelectedCategory?.Name} · {PendingCount} commentaire{(PendingCount > 1 ? "s" : "")}";

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="viewModelService">Service ViewModel étendu</param>
    /// <param name="posContext">Contexte POS</param>
    /// <param name="posAppearanceConfig">Configuration d'apparence POS</param>
    /// <param name="salesOrderDetail">Ligne de commande</param>
    /// <param name="product">Produit ; si null les catégories viennent de la configuration des adjectives</param>
    /// <param name="callback">Callback recevant le résultat (accepté + commentaires de la première ligne)</param>
    /// <param name="requiredCategories">Catégories imposées par le produit ; affichées mais non créées si vides</param>
    /// <param name="isFreeMode">Mode libre : on peut valider sans tout renseigner</param>
    /// <param name="unitCount">Nombre de lignes/unités du produit saisi</param>
    /// <param name="linesCallback">Callback par lignes ; prioritaire sur <paramref name="callback"/> si fourni</param>
    public PosCommentOverlayViewModel(
        Views.ViewModelService viewModelService,
        PosContext posContext,
        PosAppearanceConfig posAppearanceConfig,
        SalesOrderDetail salesOrderDetail,
        Product product,
        Action<bool, string[]> callback,
        IReadOnlyList<string> requiredCategories = null,
        bool isFreeMode = false,
        int unitCount = 1,
        Action<bool, string[][]> linesCallback = null)
    {
        _RequiredCategories = requiredCategories;
        // Strict requires a list to be given, even an empty one, and free mode turns it off; an
        // empty list with strict on never reports anything missing.
        IsStrict = requiredCategories != null && !isFreeMode;
        _ViewModelService = viewModelService;
        // Without a per-unit callback, only the first unit's set goes to the single-set callback;
        // a dismiss passes null on through.
        _Callback = linesCallback ?? ((ok, sets) => callback?.Invoke(ok, sets != null ? sets[0] : null));
        // Clamped so there is always at least one unit; unitCount 0 or -3 gives one unit.
        LineCount = Math.Max(1, unitCount);
        _LineComments = Enumerable.Range(0, LineCount).Select(_ => new List<string>()).ToList();
        PosContext = posContext;
        PosAppearanceConfig = posAppearanceConfig;

        string name = salesOrderDetail.Name ?? string.Empty;
        ProductName = ProductTranslationService.GetTranslatedName(name, name);
        ContextText = $"×{salesOrderDetail.Qty:0.##} · {SystemConfig.FormatAmount(salesOrderDetail.UnitPrice)}";
        QuantityText = salesOrderDetail.Qty.ToString("0.##");
        PriceText = SystemConfig.FormatAmount(salesOrderDetail.UnitPrice);

        // Commentaires déjà appliqués à la ligne (ordre d'index)
        var applied = (salesOrderDetail.SalesOrderDetailAdjectives ?? Array.Empty<SalesOrderDetailAdjective>())
            .OrderBy(a => a.Index);
        foreach (var adjective in applied)
        {
            PendingComments.Add(new PosChipModel { Text = adjective.Name });
        }
        // Snapshot taken before any edits; HasChanges compares unit 0 against it in the same
        // order.
        _InitialComments = PendingComments.Select(c => c.Text).ToArray();

        BuildCategories(product);
        IsVisible = true;
    }

    /// <summary>
    /// Construit les catégories depuis le produit (ou la configuration des adjectives si le produit est absent)
    /// </summary>
    private void BuildCategories(Product product)
    {
        Categories.Clear();

        if (_RequiredCategories != null)
        {
            foreach (string required in _RequiredCategories)
                AddCategory(required);
        }
        else if (product != null)
        {
            AddCategory(product.AdjectiveCategory);
            AddCategory(product.AdjectiveCategory2);
            AddCategory(product.AdjectiveCategory3);
        }

        // Toujours proposer la catégorie "Autres" — sauf en comportement obligatoire
        if (_RequiredCategories == null)
            AddCategory(Adjective.CategoryOthers);

        RefreshAppliedStates();
        // Applied states are worked out before the first tab is selected, so its counter is right
        // at first display; with no categories nothing is selected.
        SelectCategory(Categories.FirstOrDefault());
    }

    /// <summary>
    /// Ajoute une catégorie si une valeur non vide est fournie et si l'adjective a des adjectives configurées
    /// </summary>
    private void AddCategory(string category)
    {
        if (string.IsNullOrWhiteSpace(category))
            return;

        // Catégorie composite si elle contient des virgules ou un wildcard : on éclate en multiples catégories.
        // Le wildcard '*' donne toutes les catégories Adjective existantes.
        IEnumerable<string> singleCategories;
        if (category.Contains('*'))
        {
            // The wildcard takes the whole category list and ignores any other text in the same
            // value.
            singleCategories = _ViewModelService.ProductAdjectiveService.GetCategories(false);
        }
        else
        {
            singleCategories = category.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        foreach (var singleCategory in singleCategories)
        {
            // Names already added are skipped, so a category listed by both the wildcard and an
            // explicit name shows as a single tab.
            if (Categories.Any(c => c.Name == singleCategory))
                continue;

            var items = _ViewModelService.ProductAdjectiveService
                .GetProductAdjectives(singleCategory)
                .OrderBy(a => a.Index)
                .ThenBy(a => a.Name)
                .Select(a => new PosToggleItemModel { Name = a.Name })
                .ToList();
            // Categories with no configured adjectives are left out; in strict mode they then
            // cannot be required either, since FirstMissing only goes through the tabs that were
            // built.
            if (items.Count == 0)
                continue;

            Categories.Add(new PosCategoryTabModel
            {
                Name = singleCategory,
                Items = items
            });
        }
    }

    /// <summary>
    /// Vrai si un chip correspond à une adjective (nom exact, "AVEC" ou "SANS")
    /// </summary>
    internal static bool IsChipOf(string chipText, string itemName) =>
        chipText.Equals(itemName, StringComparison.OrdinalIgnoreCase)
        || chipText.Equals("AVEC " + itemName, StringComparison.OrdinalIgnoreCase)
        || chipText.Equals("SANS " + itemName, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Recalcule les états appliqués des éléments et compteurs d'onglets
    /// </summary>
    private void RefreshAppliedStates()
    {
        foreach (var category in Categories)
        {
            int applied = 0;
            foreach (var item in category.Items)
            {
                // Matching ignores case and accepts the bare name or the AVEC/SANS form, so free
                // text equal to an item name also marks that item as applied.
                item.IsApplied = PendingComments.Any(c => IsChipOf(c.Text, item.Name));
                if (item.IsApplied)
                    applied++;
            }
            category.AppliedCount = applied;
        }
        OnPropertyChanged(nameof(PendingCount));
        OnPropertyChanged(nameof(CategoryInfoText));
    }

    /// <summary>
    /// Sélectionne un onglet de catégorie
    /// </summary>
    [RelayCommand]
    private void SelectCategory(PosCategoryTabModel category)
    {
        if (category == null)
            return;

        foreach (var item in Categories)
            item.IsSelected = ReferenceEquals(item, category);

        SelectedCategory = category;
    }

    /// <summary>
    /// Définit le préfixe à appliquer (AVEC / SANS / vide)
    /// </summary>
    [RelayCommand]
    private void SetPrefix(string prefix) => SelectedPrefix = prefix ?? string.Empty;

    /// <summary>
    /// Bascule un élément appliqué/non appliqué (mode mixte)
    /// </summary>
    [RelayCommand]
    private void ToggleItem(PosToggleItemModel item)
    {
        if (item == null)
            return;

        if (item.IsApplied)
        {
            // Only the first matching chip is removed; if AddItem added the same item more than
            // once, the others stay and the item remains applied.
            var existing = PendingComments.FirstOrDefault(c => IsChipOf(c.Text, item.Name));
            if (existing != null)
                PendingComments.Remove(existing);
        }
        else
        {
            string text = string.IsNullOrEmpty(SelectedPrefix) ? item.Name : SelectedPrefix + " " + item.Name;
            PendingComments.Add(new PosChipModel { Text = text });
        }
        RefreshAppliedStates();
    }

    /// <summary>
    /// Ajoute un élément comme commentaire (préfixe courant appliqué)
    /// </summary>
    [RelayCommand]
    private void AddItem(PosToggleItemModel item)
    {
        if (item == null)
            return;

        string text = string.IsNullOrEmpty(SelectedPrefix) ? item.Name : SelectedPrefix + " " + item.Name;
        PendingComments.Add(new PosChipModel { Text = text });
        RefreshAppliedStates();

        // Complétude atteinte : fermeture automatique (plus besoin de "Terminer")
        if (IsStrict && FirstMissing() == null)
            ValidateCommand.Execute(null);
    }

    /// <summary>
    /// Retire un chip (croix du chip)
    /// </summary>
    [RelayCommand]
    private void RemoveChip(PosChipModel chip)
    {
        if (chip == null)
            return;
        PendingComments.Remove(chip);
        RefreshAppliedStates();
    }

    /// <summary>
    /// Édite un chip : dialogue avec son contenu actuel pré-rempli (même pavé tactile que
    /// le commentaire libre). Le texte édité remplace le chip ; texte vide = suppression.
    /// </summary>
    [RelayCommand]
    private async Task EditChip(PosChipModel chip)
    {
        int index = chip == null ? -1 : PendingComments.IndexOf(chip);
        if (index < 0)
            return;

        await _ViewModelService.ShowEditorInputDialog(
            "Commentaire",
            "Modifier le commentaire",
            chip.Text,
            ESystemKeyboardType.Text,
            (dialogResult, text) =>
            {
                // La liste a pu changer pendant le dialogue :
                // on ne modifie que le chip édité, seulement s'il est toujours en place
                if (dialogResult != true || index >= PendingComments.Count || !ReferenceEquals(PendingComments[index], chip))
                    return;

                string edited = text?.Trim() ?? string.Empty;
                if (edited.Length == 0)
                    PendingComments.RemoveAt(index);
                else
                    PendingComments[index] = new PosChipModel { Text = edited };
                RefreshAppliedStates();
            });
    }

    /// <summary>
    /// Ajoute un commentaire libre via un champ de saisie
    /// </summary>
    [RelayCommand]
    private async Task AddFreeText()
    {
        await _ViewModelService.ShowEditorInputDialog(
            "Commentaire libre",
            "Entrer un commentaire",
            string.Empty,
            ESystemKeyboardType.Text,
            (dialogResult, text) =>
            {
                if (dialogResult == true && !string.IsNullOrWhiteSpace(text))
                {
                    string comment = text.Trim();
                    string full = string.IsNullOrEmpty(SelectedPrefix) ? comment : SelectedPrefix + " " + comment;
                    PendingComments.Add(new PosChipModel { Text = full });
                    RefreshAppliedStates();
                }
            });
    }

    /// <summary>Conserve les commentaires de la ligne courante dans le cache</summary>
    private void StoreCurrentLine() =>
        _LineComments[CurrentLine] = PendingComments.Select(c => c.Text).ToList();

    /// <summary>Commentaires d'une ligne (la ligne courante est prise dans la zone d'affichage)</summary>
    public IReadOnlyList<string> CommentsOfLine(int line) =>
        line == CurrentLine ? PendingComments.Select(c => c.Text).ToList() : _LineComments[line];

    /// <summary>
    /// Sélectionne une ligne (unité) à éditer ; les commentaires sont chargés/sauvegardés par ligne
    /// </summary>
    [RelayCommand]
    private void SelectLine(int line)
    {
        // Reselecting the current unit is ignored, so the shown chips are not saved and reloaded
        // for nothing; indexes out of range are dropped without notice.
        if (line == CurrentLine || line < 0 || line >= LineCount)
            return;

        // The outgoing unit must be cached before the display is cleared, or its edits are lost.
        StoreCurrentLine();
        CurrentLine = line;
        PendingComments.Clear();
        foreach (var text in _LineComments[line])
            PendingComments.Add(new PosChipModel { Text = text });
        RefreshAppliedStates();
        // CurrentLine has a private setter and no generated notification, so the view is told
        // about it by hand after the chips are reloaded.
        OnPropertyChanged(nameof(CurrentLine));
    }

    /// <summary>Vrai si quelque chose a été modifié depuis l'ouverture</summary>
    private bool HasChanges()
    {
        // Saving first matters: without it, edits on the unit being shown would not be seen and
        // closing would skip the confirmation.
        StoreCurrentLine();
        // Only unit 0 is compared with the comments present at opening; the order of chips counts,
        // so reordering alone is a change.
        if (!_LineComments[0].SequenceEqual(_InitialComments))
            return true;
        // The other units start empty, so any comment on them counts as a change.
        return _LineComments.Skip(1).Any(comments => comments.Count > 0);
    }

    /// <summary>
    /// Ferme le panneau : si des modifications ont été faites, demande confirmation avant d'abandonner
    /// </summary>
    [RelayCommand]
    private async Task Close()
    {
        if (!HasChanges())
        {
            Dismiss();
            return;
        }

        await _ViewModelService.ShowConfirmDialog(
            "Commentaires modifiés",
            "Abandonner les modifications ?",
            null,
            "Non",
            "Oui",
            (result) =>
            {
                if (result == true)
                    Dismiss();
            });
    }

    /// <summary>
    /// Masque le panneau sans valider (callback à null = non pris en compte)
    /// </summary>
    private void Dismiss()
    {
        IsVisible = false;
        // A null set together with false means cancelled; callers must not read a result here.
        _Callback.Invoke(false, null);
    }

    /// <summary>
    /// Trouve la première catégorie imposée non satisfaite pour au moins une unité
    /// </summary>
    private (int Line, PosCategoryTabModel Category)? FirstMissing()
    {
        // Outside strict mode nothing is ever reported missing, so Validate always accepts and
        // AddItem never closes the panel on its own.
        if (!IsStrict)
            return null;

        // The current unit is read from the chips on display, so it is copied into the cache
        // before every unit is checked from the cache alone.
        StoreCurrentLine();
        // Units are scanned in order and the first gap is returned, so Validate jumps to the
        // lowest unit still incomplete.
        for (int line = 0; line < LineCount; line++)
        {
            var remaining = _LineComments[line].ToList();
            foreach (var category in Categories)
            {
                // Greedy per-unit check: each required category must claim a different chip, so
                // one chip counting for two categories sharing an item still leaves the second one
                // missing.
                int idx = remaining.FindIndex(text => category.Items.Any(item => IsChipOf(text, item.Name)));
                if (idx < 0)
                    return (line, category);
                // Removing the matched chip keeps it from satisfying a later category on the same
                // unit; with a comment list of only "SANS sel", two categories both holding "sel"
                // report the second as missing.
                remaining.RemoveAt(idx);
            }
        }

        return null;
    }

    /// <summary>
    /// Valide les commentaires de toutes les unités ; refuse en mode obligatoire si une catégorie imposée manque
    /// </summary>
    [RelayCommand]
    private async Task Validate()
    {
        var missing = FirstMissing();
        if (missing != null)
        {
            // The missing unit is loaded before its tab is selected, so the user lands on the
            // exact spot to fill in.
            SelectLine(missing.Value.Line);
            SelectCategory(missing.Value.Category);
            await _ViewModelService.ShowToastAsync("MANQUE COMMENTAIRE " + missing.Value.Category.Name, 2000, "#323232", "White", null);
            return;
        }

        // Stores again so the callback gets the unit on display even when FirstMissing did not run
        // in free mode.
        StoreCurrentLine();
        IsVisible = false;
        // Each unit's list is copied to its own array, one per unit, in unit order.
        _Callback.Invoke(true, _LineComments.Select(comments => comments.ToArray()).ToArray());
    }
}
