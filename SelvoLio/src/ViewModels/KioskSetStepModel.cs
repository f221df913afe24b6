/*
 * Holds one step of a set composition: its page identity, its position, its selection limits, the
 * product items offered on that page and the marker styling the overlay assigns. Most settable
 * properties raise a change notification only when the value actually changes. Derived texts such
 * as the rule hint, the summary and the translated title are computed on every read. Edits to
 * Items or to an item's quantity do not notify the step, so callers refresh the summary through
 * RefreshSelectionSummary.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;

using SelvoLio.Views.Kiosk;

namespace SelvoLio.ViewModels {
    public class KioskSetStepModel : BaseObject, IKioskStepModel
    {
        private string _Name = string.Empty;
        /// <summary>
        /// String == compares ordinally, so only a different value raises the notification.
        /// </summary>
        public string Name { get => _Name; set { if (_Name == value) return; _Name = value; NotifyPropertyChanged(nameof(Name)); } }

        private KioskAppearanceConfig? _KioskAppearanceConfig;
        public KioskAppearanceConfig? KioskAppearanceConfig
        {
            get => _KioskAppearanceConfig;
            // The comparison is by reference, so assigning a different instance with equal
            // contents still notifies.
            set { if (ReferenceEquals(_KioskAppearanceConfig, value)) return; _KioskAppearanceConfig = value; NotifyPropertyChanged(nameof(KioskAppearanceConfig)); }
        }

        private string _PageId;
        public string PageId { get => _PageId; set { if (_PageId == value) return; _PageId = value; NotifyPropertyChanged(nameof(PageId)); } }
        /// <summary>
        /// Recomputed on each read from the current page id and name.
        /// </summary>
        public string TranslatedPageName => ProductPageTranslationService.GetTranslatedName(_PageId, _Name);

        private int _Index;
        /// <summary>
        /// Zero-based step index in the chain.
        /// </summary>
        public int Index { get => _Index; set { if (_Index == value) return; _Index = value; NotifyPropertyChanged(nameof(Index)); } }
        
        /// <summary>
        /// Logical depth level derived from the parent chain (0 = root, 1 = child of root, etc.).
        /// </summary>
        private int _Level;
        public int Level { get => _Level; set { if (_Level == value) return; _Level = value; NotifyPropertyChanged(nameof(Level)); } }

        // ───────────────────────────────────────────── 
        // SET group selection rules (from add-on pages) 
        // ───────────────────────────────────────────── 
        private int _GMinSelCount;
        /// <summary>
        /// Minimum number of items the group requires; RuleDescription treats zero as no minimum.
        /// </summary>
        public int GMinSelCount { get => _GMinSelCount; set { if (_GMinSelCount == value) return; _GMinSelCount = value; NotifyPropertyChanged(nameof(GMinSelCount)); } }

        private int _GMaxSelCount;
        /// <summary>
        /// Maximum number of items allowed. RuleDescription treats a negative value as no upper
        /// limit, and 1 makes the step a radio group.
        /// </summary>
        public int GMaxSelCount { get => _GMaxSelCount; set { if (_GMaxSelCount == value) return; _GMaxSelCount = value; NotifyPropertyChanged(nameof(GMaxSelCount)); } }

        /// <summary>True when the group uses single selection (radio buttons).</summary>
        public bool IsRadio => GMaxSelCount == 1;

        private bool _IsSelected;
        public bool IsSelected { get => _IsSelected; set { if (_IsSelected == value) return; _IsSelected = value; NotifyPropertyChanged(nameof(IsSelected)); } }

        private bool _IsCompleted;
        public bool IsCompleted { get => _IsCompleted; set { if (_IsCompleted == value) return; _IsCompleted = value; NotifyPropertyChanged(nameof(IsCompleted)); } }

        private bool _IsLast;
        public bool IsLast { get => _IsLast; set { if (_IsLast == value) return; _IsLast = value; NotifyPropertyChanged(nameof(IsLast)); } }

        /// <summary>Total quantity selected across all items in this step.</summary>
        public int TotalQty => Items.Sum(i => i.Qty);

        /// <summary>Comma-separated summary of selected item names (quickview).</summary>
        public string SelectionSummary => string.Join(", ", Items.Where(i => i.Qty > 0).Select(i => i.Name));
        /// <summary>
        /// TotalQty sums Qty over Items on each read, so an item with quantity 2 counts twice there
        /// while SelectionSummary lists its name once.
        /// </summary>
        public bool HasSelection => TotalQty > 0;

        /// <summary>
        /// Triggers <see cref="SelectionSummary"/> and <see cref="HasSelection"/>
        /// properties' notification. Call this after modifying <see cref="Items"/> or 
        /// toggling their IsSelected properties directly.
        /// </summary>
        public void RefreshSelectionSummary()
        {
            NotifyPropertyChanged(nameof(SelectionSummary));
            NotifyPropertyChanged(nameof(HasSelection));
        }
        // Human-readable hint shown to cashier/kiosk users.
        public string RuleDescription
        {
            get
            {
                // The checks run in order and the first match wins. Min 0 with max -1 shows
                // nothing. Max 1 shows the single-choice hint even when min is also 1. Min 2 with
                // max 2 gives the exact-count hint, and min 0 with max 3 the up-to hint. Min 1
                // with max -1 gives the at-least hint, and min 1 with max 3 the range hint.
                if (GMinSelCount == 0 && GMaxSelCount < 0) return string.Empty;
                if (GMaxSelCount == 1) return KioskTranslation.Get("ChooseOneItem");
                if (GMinSelCount == GMaxSelCount) return KioskTranslation.Get("ChooseNItems", GMaxSelCount);
                if (GMinSelCount == 0) return KioskTranslation.Get("UpToNItems", GMaxSelCount);
                if (GMaxSelCount < 0) return KioskTranslation.Get("AtLeastNItems", GMinSelCount);
                return KioskTranslation.Get("BetweenNAndMItems", GMinSelCount, GMaxSelCount);
            }
        }

        /// <summary>
        /// Chain tabs, summaries, sets selections, and compositions all show the translated page name together.
        /// </summary>
        public string Title => TranslatedPageName;
    
        /// <summary>
        /// Created once and never replaced, so bindings can keep this instance; changes to its
        /// contents do not notify the step's derived properties.
        /// </summary>
        public ObservableCollection<KioskSetProductItemModel> Items { get; } = new();

        public KioskSetStepModel(int index, string pageId, string name, int gMinSelCount, int gMaxSelCount)
        {
            // Fields are set directly, so construction raises no property notifications.
            _Index = index;
            _PageId = pageId;
            _Name = name;
            _GMinSelCount = gMinSelCount;
            _GMaxSelCount = gMaxSelCount;
        }

        /// <summary>
        /// A plain auto-property that raises no notification when it is assigned.
        /// </summary>
        public ICommand SelectStepCommand { get; set; }

        public UITextConfig? SummaryCategoryConfig { get; set; }
        public UITextConfig? SummarySelectionConfig { get; set; }
        public UITextConfig? SummaryEditConfig { get; set; }

        // Step marker look, set by the overlay from the appearance config; the colours follow the step state.
        private string _BackgroundColor = "Transparent";
        private string _BorderColor = "#CCCCCC";
        private string _TextColor = "#1A1A1A";
        /// <summary>
        /// These three notify on change, so the marker can be recoloured as the step state changes.
        /// The sizing and palette properties below are plain auto-properties with no notification.
        /// </summary>
        public string BackgroundColor { get => _BackgroundColor; set { if (_BackgroundColor == value) return; _BackgroundColor = value; NotifyPropertyChanged(nameof(BackgroundColor)); } }
        public string BorderColor { get => _BorderColor; set { if (_BorderColor == value) return; _BorderColor = value; NotifyPropertyChanged(nameof(BorderColor)); } }
        public string TextColor { get => _TextColor; set { if (_TextColor == value) return; _TextColor = value; NotifyPropertyChanged(nameof(TextColor)); } }
        public double BorderWidth { get; set; } = 2;
        /// <summary>
        /// The corner radius is kept as a string, unlike the numeric sizes beside it.
        /// </summary>
        public string CornerRadius { get; set; } = "25";
        public double Width { get; set; } = 50;
        public double Height { get; set; } = 50;
        public double FontSize { get; set; } = 16;
        public double TitleFontSize { get; set; } = 12;
        public string PrimaryColor { get; set; } = string.Empty;
        public string OnPrimaryColor { get; set; } = string.Empty;
        public string OnSurfaceColor { get; set; } = "#1A1A1A";
    }
}
