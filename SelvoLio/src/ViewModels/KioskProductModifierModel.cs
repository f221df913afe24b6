/*
 * Turns one product modifier group into a kiosk ordering step that the step view binds to. It
 * exposes step state, the chosen option lines with their summed price and quantity, a translated
 * title and a readable rule text built from the group's selection limits and extra pricing. The
 * constructor arguments seed the properties. The marker look and the select command are assigned
 * after construction, and SelectStepCommand simply forwards to the select command. Totals and the
 * selection summary are computed on each read, so whoever changes option quantities must call
 * RefreshSelectionSummary to update bound views.
 */
using SelvoLio.Views.Kiosk;
using Brimera.ApplicationObjects;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels;

/// <summary>
/// The parent defaults to null, so a step can exist without an owning order-detail model.
/// </summary>
public class KioskProductModifierModel(Product product, int index, ProductModifier productModifier, KioskAppearanceConfig kioskAppearanceConfig, KioskSalesOrderDetailWithModifierModel parent = null) : BaseObject, IKioskStepModel
{
    private KioskAppearanceConfig _KioskAppearanceConfig = kioskAppearanceConfig;
    public Product Product { get; set; } = product;
    /// <summary>
    /// IsLoaded raises no change notification, so bindings only see the value present when they
    /// first read it.
    /// </summary>
    public bool IsLoaded { get; set; } = false;
    public ProductModifier ProductModifier { get; set; } = productModifier;
    public KioskAppearanceConfig KioskAppearanceConfig
    {
        get => _KioskAppearanceConfig;
        set => _KioskAppearanceConfig = value;
    }
    public KioskSalesOrderDetailWithModifierModel Parent { get; set; } = parent;

    private int _Index = index;
    public int Index
    {
        get => _Index;
        // Like the other notifying setters here, PropertyChanged is raised only when the value
        // actually differs, so assigning the same index again is silent.
        set
        {
            if (_Index != value)
            {
                _Index = value;
                NotifyPropertyChanged(nameof(Index));
            }
        }
    }

    private bool _IsCompleted;
    public bool IsCompleted
    {
        get => _IsCompleted;
        set
        {
            if (_IsCompleted != value)
            {
                _IsCompleted = value;
                NotifyPropertyChanged(nameof(IsCompleted));
            }
        }
    }

    /// <summary>
    /// Changes to this collection or to an item's quantity do not notify TotalPrice, TotalQty,
    /// SelectionSummary or HasSelection by themselves.
    /// </summary>
    public ObservableCollection<KioskModifierSalesOrderDetailModel> ModifierSalesOrderDetailModels { get; set; } = [];

    /// <summary>
    /// Both translations are keyed by the page id as a string. When ProductModifier is null, both
    /// arguments become empty strings instead of throwing.
    /// </summary>
    public string TranslatedPageName => ProductPageTranslationService.GetTranslatedName(ProductModifier?.PageId.ToString() ?? string.Empty, ProductModifier?.PageName ?? string.Empty);
    public string TranslatedTitle => ProductPageTranslationService.GetTranslatedName(ProductModifier?.PageId.ToString() ?? string.Empty, ProductModifier?.Title ?? string.Empty);

    public decimal TotalPrice => ModifierSalesOrderDetailModels.Sum(it => it.TotalPrice);
    /// <summary>
    /// The summed quantities are rounded with midpoints away from zero, so a summed 2.5 would give
    /// 3 and 0.4 would give 0.
    /// </summary>
    public int TotalQty => (int)Math.Round(ModifierSalesOrderDetailModels.Sum(it => it.Qty), 0, MidpointRounding.AwayFromZero);

    public string SelectionSummary =>
        string.Join(", ", ModifierSalesOrderDetailModels.Where(it => it.Qty > 0).Select(it => it.Name));

    /// <summary>
    /// This follows the rounded total, so a summed quantity that rounds to 0 counts as no
    /// selection.
    /// </summary>
    public bool HasSelection => TotalQty > 0;

    /// <summary>
    /// Call this after changing option quantities. It re-announces only the summary and
    /// HasSelection, not TotalPrice or TotalQty.
    /// </summary>
    public void RefreshSelectionSummary()
    {
        NotifyPropertyChanged(nameof(SelectionSummary));
        NotifyPropertyChanged(nameof(HasSelection));
    }

    /// <summary>
    /// This is true when each option can be taken at most once. A null ProductModifier compares
    /// null with 1 and yields false.
    /// </summary>
    public bool IsOnOff => ProductModifier?.IMaxSelCount == 1;

    /// <summary>
    /// This also requires the whole group to allow a single choice, so it is a stricter case of
    /// IsOnOff.
    /// </summary>
    public bool IsRadio => ProductModifier?.GMaxSelCount == 1 && ProductModifier?.IMaxSelCount == 1;

    private bool _IsSelected;
    public bool IsSelected
    {
        get => _IsSelected;
        set
        {
            if (_IsSelected != value)
            {
                _IsSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }
    }

    private bool _IsLast;
    public bool IsLast
    {
        get => _IsLast;
        set
        {
            if (_IsLast != value)
            {
                _IsLast = value;
                NotifyPropertyChanged(nameof(IsLast));
            }
        }
    }

    private ICommand _SelectProductModifierCommand;
    public ICommand SelectProductModifierCommand
    {
        get => _SelectProductModifierCommand;
        // SelectStepCommand returns this command, so both property names are raised to refresh
        // bindings made through either this class or the step interface.
        set
        {
            if (_SelectProductModifierCommand == value)
            {
                return;
            }

            _SelectProductModifierCommand = value;
            NotifyPropertyChanged(nameof(SelectProductModifierCommand));
            NotifyPropertyChanged(nameof(SelectStepCommand));
        }
    }

    public string Title => TranslatedTitle;
    public ICommand SelectStepCommand => SelectProductModifierCommand;
    public UITextConfig SummaryCategoryConfig { get; set; }
    public UITextConfig SummarySelectionConfig { get; set; }
    public UITextConfig SummaryEditConfig { get; set; }

    // Step marker look, set by the overlay from the appearance config; the colours follow the step state.
    private string _BackgroundColor = "Transparent";
    private string _BorderColor = "#CCCCCC";
    private string _TextColor = "#1A1A1A";
    public string BackgroundColor { get => _BackgroundColor; set { if (_BackgroundColor == value) return; _BackgroundColor = value; NotifyPropertyChanged(nameof(BackgroundColor)); } }
    public string BorderColor { get => _BorderColor; set { if (_BorderColor == value) return; _BorderColor = value; NotifyPropertyChanged(nameof(BorderColor)); } }
    public string TextColor { get => _TextColor; set { if (_TextColor == value) return; _TextColor = value; NotifyPropertyChanged(nameof(TextColor)); } }
    /// <summary>
    /// These sizing and colour values are plain auto-properties with no notification, so they must
    /// be set before the view binds.
    /// </summary>
    public double BorderWidth { get; set; } = 2;
    public string CornerRadius { get; set; } = "25";
    public double Width { get; set; } = 50;
    public double Height { get; set; } = 50;
    public double FontSize { get; set; } = 16;
    public double TitleFontSize { get; set; } = 12;
    public string PrimaryColor { get; set; } = string.Empty;
    public string OnPrimaryColor { get; set; } = string.Empty;
    public string OnSurfaceColor { get; set; } = "#1A1A1A";
    public string Margin { get; set; } = "5";

    /// <summary>
    /// With no ProductModifier this returns an empty string. Otherwise it joins up to three rule
    /// texts with " · ".
    /// </summary>
    public string RuleDescription
    {
        get
        {
            if (ProductModifier is not { } modifier)
                return string.Empty;

            var min = modifier.GMinSelCount;
            var max = modifier.GMaxSelCount;
            var maxPerOption = modifier.IMaxSelCount;
            var extraUnitPrice = modifier.ExtraUnitPrice;
            var includingQty = modifier.IncludingQty;

            // Arms are tried in order, so (1,1) hits the required-choice text before the exactly-N
            // arm. For example, (3,3) gives exactly 3, (4,2) gives between 2 and 4, and (-1,2)
            // gives at least 2. Pairs such as (2,3) or (0,0) match nothing and give an empty
            // string.
            var description = (max, min) switch
            {
                (1, 1) => KioskTranslation.Get("ModifierRequiredChoice"),
                (1, 0) => KioskTranslation.Get("ModifierOptionalAtMostOne"),
                var (maxCount, minCount) when minCount > 0 && maxCount == minCount => KioskTranslation.Get("ModifierChooseExactlyN", maxCount),
                (-1, 0) => KioskTranslation.Get("ModifierFreeSelection"),
                (> 1, 0) => KioskTranslation.Get("ModifierAtMostNChoices", max),
                (-1, > 0) => KioskTranslation.Get("ModifierAtLeastNChoices", min),
                (> 1, > 0) when max > min => KioskTranslation.Get("ModifierBetweenNAndMChoices", min, max),
                _ => string.Empty
            };

            // For example, a per-option limit of 2 appends the max-times rule. If the group text
            // was empty, the rule stands alone without a separator.
            if (maxPerOption > 1)
            {
                var maxPerOptionRule = KioskTranslation.Get("ModifierMaxTimesPerOption", maxPerOption);
                description = string.IsNullOrEmpty(description) ? maxPerOptionRule : description + " · " + maxPerOptionRule;
            }

            // An included quantity above zero picks the included-plus-extra wording, which shows
            // both that count and the formatted unit price. Otherwise only the price beyond the
            // included amount is described.
            if (extraUnitPrice > 0m)
            {
                var extraRule = includingQty > 0
                    ? KioskTranslation.Get("ModifierIncludedPlusExtra", includingQty, SystemConfig.FormatAmount(extraUnitPrice))
                    : KioskTranslation.Get("ModifierExtraBeyond", SystemConfig.FormatAmount(extraUnitPrice));
                description = string.IsNullOrEmpty(description) ? extraRule : description + " · " + extraRule;
            }

            return description;
        }
    }
}
