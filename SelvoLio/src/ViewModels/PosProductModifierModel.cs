/*
 * Represents one modifier group of a product while an order line is being edited. It pairs the
 * ProductModifier definition with the detail models of the options chosen for it and with a
 * back-reference to the parent order-line model. Selection and completion flags drive the computed
 * colors: when either flag is set and a primary color exists, the primary color pair replaces the
 * normal background and text colors. Totals are summed from the child details on each read.
 * RuleDescription turns the group's min/max and pricing limits into a short localized sentence.
 */
#nullable disable
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using SelvoLio.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public class PosProductModifierModel : BaseObject
    {
        public Product Product { get; set; }
        /// <summary>
        /// Plain flag with no change notification; nothing in this class reads it.
        /// </summary>
        public bool IsLoaded { get; set; } = false;
        public ProductModifier ProductModifier { get; set; }

        private PosAppearanceConfig _PosAppearanceConfig = null;
        public PosAppearanceConfig PosAppearanceConfig
        {
            get { return _PosAppearanceConfig; }
            // The setter stores the config without raising a notification.
            set { _PosAppearanceConfig = value; }
        }

        // Reference to the parent ViewModel that contains this ModifierModel and the updated ModifierSalesOrderDetail collection
        public PosSalesOrderDetailWithModifierModel Parent { get; set; }
        /// <summary>
        /// Holds the detail models of the options picked in this group. TotalPrice and TotalQty are
        /// summed from this collection on each read.
        /// </summary>
        public ObservableCollection<PosModifierSalesOrderDetailModel> ModifierSalesOrderDetailModels { get; set; } = new ObservableCollection<PosModifierSalesOrderDetailModel>();
        private int _Index;

        public int Index
        {
            get => _Index;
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
                    // The computed colors read IsCompleted, so they are re-announced along with
                    // the plain color properties whenever completion flips.
                    NotifyPropertyChanged(nameof(BorderColor));
                    NotifyPropertyChanged(nameof(BackgroundColor));
                    NotifyPropertyChanged(nameof(TextColor));
                    NotifyPropertyChanged(nameof(ComputedBackgroundColor));
                    NotifyPropertyChanged(nameof(ComputedTextColor));
                }
            }
        }
        /// <summary>
        /// Index goes through its setter, so any nonzero index raises a notification during
        /// construction. The appearance config is instead written straight to the field, because
        /// the parameter named PosAppearanceConfig hides the property inside this constructor.
        /// </summary>
        public PosProductModifierModel(Product product, int index, ProductModifier productModifier, PosAppearanceConfig PosAppearanceConfig, PosSalesOrderDetailWithModifierModel parent = null)
        {
            Product = product;
            Index = index;
            ProductModifier = productModifier;
            _PosAppearanceConfig = PosAppearanceConfig;
            Parent = parent;
        }
        /// <summary>
        /// When ProductModifier is null, both the lookup key and the fallback are empty strings.
        /// Otherwise the page id's text is the key and PageName the fallback handed to
        /// ProductPageTranslationService.
        /// </summary>
        public string TranslatedPageName => ProductPageTranslationService.GetTranslatedName(ProductModifier?.PageId.ToString() ?? string.Empty, ProductModifier?.PageName ?? string.Empty);
        /// <summary>
        /// Uses the same page-id key as the page name, with Title as the fallback text.
        /// </summary>
        public string TranslatedTitle => ProductPageTranslationService.GetTranslatedName(ProductModifier?.PageId.ToString() ?? string.Empty, ProductModifier?.Title ?? string.Empty);

        public decimal TotalPrice => ModifierSalesOrderDetailModels.Sum(it => it.TotalPrice);
        /// <summary>
        /// Quantities are summed, then rounded half away from zero and converted to int. For
        /// example, details with Qty 0.5 and 1 sum to 1.5, which rounds to 2. An empty collection
        /// gives 0.
        /// </summary>
        public int TotalQty => (int)Math.Round(ModifierSalesOrderDetailModels.Sum(it => it.Qty), MidpointRounding.AwayFromZero);

        /// <summary>
        /// A null ProductModifier makes the lifted comparison false. IsOnOff needs only a per-item
        /// maximum of 1, while IsRadio also needs the group maximum to be 1.
        /// </summary>
        public bool IsOnOff => ProductModifier?.IMaxSelCount == 1;
        public bool IsRadio => (ProductModifier?.GMaxSelCount == 1 && ProductModifier?.IMaxSelCount == 1);

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                    // The computed colors read IsSelected, so every color property is re-announced
                    // when the selection flips.
                    NotifyPropertyChanged(nameof(BorderColor));
                    NotifyPropertyChanged(nameof(BackgroundColor));
                    NotifyPropertyChanged(nameof(TextColor));
                    NotifyPropertyChanged(nameof(ComputedBackgroundColor));
                    NotifyPropertyChanged(nameof(ComputedTextColor));
                }
            }
        }

        private bool _IsLast = false;
        public bool IsLast
        {
            get { return _IsLast; }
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
            set
            {
                // The == operator on an interface compares references, so only a different command
                // instance replaces the field and notifies.
                if (_SelectProductModifierCommand == value)
                    return;
                _SelectProductModifierCommand = value;
                NotifyPropertyChanged(nameof(SelectProductModifierCommand));
            }
        }

        private string _BorderColor = "#FF6200EE";
        public string BorderColor
        {
            get { return _BorderColor; }
            set { if (_BorderColor != value) { _BorderColor = value; NotifyPropertyChanged(nameof(BorderColor)); } }
        }

        private string _BackgroundColor = "#FFFAFAFA";
        public string BackgroundColor
        {
            get { return _BackgroundColor; }
            set { if (_BackgroundColor != value) { _BackgroundColor = value; NotifyPropertyChanged(nameof(BackgroundColor)); } }
        }

        // Returns the effective background: primary color when selected, background otherwise
        public string ComputedBackgroundColor => (IsSelected || IsCompleted) && !string.IsNullOrEmpty(PrimaryColor)
            ? PrimaryColor
            : _BackgroundColor;

        private string _TextColor = "#FF1C1B1F";
        public string TextColor
        {
            get { return _TextColor; }
            set { if (_TextColor != value) { _TextColor = value; NotifyPropertyChanged(nameof(TextColor)); } }
        }

        // Returns the effective text color: "on primary" color when selected, text color otherwise
        public string ComputedTextColor => (IsSelected || IsCompleted) && !string.IsNullOrEmpty(OnPrimaryColor)
            ? OnPrimaryColor
            : _TextColor;

        private int _BorderWidth = 2;
        public int BorderWidth
        {
            get { return _BorderWidth; }
            set { if (_BorderWidth != value) { _BorderWidth = value; NotifyPropertyChanged(nameof(BorderWidth)); } }
        }

        private string _CornerRadius = "8";
        public string CornerRadius
        {
            get { return _CornerRadius; }
            set { if (_CornerRadius != value) { _CornerRadius = value; NotifyPropertyChanged(nameof(CornerRadius)); } }
        }

        private int _FontSize = 16;
        public int FontSize
        {
            get { return _FontSize; }
            set { if (_FontSize != value) { _FontSize = value; NotifyPropertyChanged(nameof(FontSize)); } }
        }

        private string _Margin = "5";
        public string Margin
        {
            get { return _Margin; }
            set { if (_Margin != value) { _Margin = value; NotifyPropertyChanged(nameof(Margin)); } }
        }

        private int _Width = 50;
        public int Width
        {
            get { return _Width; }
            set { if (_Width != value) { _Width = value; NotifyPropertyChanged(nameof(Width)); } }
        }

        private int _Height = 50;
        public int Height
        {
            get { return _Height; }
            set { if (_Height != value) { _Height = value; NotifyPropertyChanged(nameof(Height)); } }
        }

        private int _TitleFontSize = 16;
        public int TitleFontSize
        {
            get { return _TitleFontSize; }
            set { if (_TitleFontSize != value) { _TitleFontSize = value; NotifyPropertyChanged(nameof(TitleFontSize)); } }
        }

        private string _OnSurfaceColor = "#FF1C1B1F";
        public string OnSurfaceColor
        {
            get { return _OnSurfaceColor; }
            set { if (_OnSurfaceColor != value) { _OnSurfaceColor = value; NotifyPropertyChanged(nameof(OnSurfaceColor)); } }
        }

        /// <summary>
        /// Also re-announces ComputedTextColor, which returns this color while the group is
        /// selected or completed.
        /// </summary>
        private string _OnPrimaryColor = "#FFFFFFFF";
        public string OnPrimaryColor
        {
            get { return _OnPrimaryColor; }
            set { if (_OnPrimaryColor != value) { _OnPrimaryColor = value; NotifyPropertyChanged(nameof(OnPrimaryColor)); NotifyPropertyChanged(nameof(ComputedTextColor)); } }
        }

        private string _PrimaryColor = "#FF6200EE";
        public string PrimaryColor
        {
            get { return _PrimaryColor; }
            // Also re-announces ComputedBackgroundColor, which returns this color while the group
            // is selected or completed.
            set { if (_PrimaryColor != value) { _PrimaryColor = value; NotifyPropertyChanged(nameof(PrimaryColor)); NotifyPropertyChanged(nameof(ComputedBackgroundColor)); } }
        }

        /// <summary>Human-readable selection rule, translated for the key-menu language — e.g. <c>GMinSelCount=1,GMaxSelCount=1</c> returns "1 required choice".</summary>
        public string RuleDescription
        {
            get
            {
                // Rebuilt on each read from the current modifier and the business context's
                // current language; a null modifier yields an empty string.
                var m = ProductModifier;
                if (m is null)
                    return string.Empty;

                int minCount = m.GMinSelCount;
                int maxCount = m.GMaxSelCount;   // -1 = unlimited
                int maxPerItem = m.IMaxSelCount;
                decimal extraPrice = m.ExtraUnitPrice;
                int included = m.IncludingQty;

                // Core choice description
                string core;
                // French, Spanish and German get their own wording, and every other language falls
                // through to English.
                var lang = BusinessContext.Current.CurrentLanguage;
                // Branch order matters: the 1-and-1 case is caught before the general exactly-N
                // branch, and min 0 / max 1 before the at-most-N branch. For example, min 2 / max
                // 2 gives "Choose exactly 2", min 0 / max -1 gives "Free selection", and min 3 /
                // max -1 gives "At least 3 choices". Combinations that fit no branch, such as min
                // 0 / max 0 or a max below the min, leave core empty.
                if (maxCount == 1 && minCount == 1)
                    core = lang switch { EAppLanguage.fr => "1 choix obligatoire", EAppLanguage.es => "1 elección obligatoria", EAppLanguage.de => "1 Pflichtauswahl", _ => "1 required choice" };
                else if (maxCount == 1 && minCount == 0)
                    core = lang switch { EAppLanguage.fr => "Optionnel · au plus 1", EAppLanguage.es => "Opcional · máx. 1", EAppLanguage.de => "Optional · höchstens 1", _ => "Optional · at most 1" };
                else if (minCount > 0 && maxCount == minCount)
                    core = lang switch { EAppLanguage.fr => $"Choisissez exactement {maxCount}", EAppLanguage.es => $"Elija exactamente {maxCount}", EAppLanguage.de => $"Genau {maxCount} wählen", _ => $"Choose exactly {maxCount}" };
                else if (minCount == 0 && maxCount == -1)
                    core = lang switch { EAppLanguage.fr => "Sélection libre", EAppLanguage.es => "Selección libre", EAppLanguage.de => "Freie Auswahl", _ => "Free selection" };
                else if (minCount == 0 && maxCount > 1)
                    core = lang switch { EAppLanguage.fr => $"Au plus {maxCount} choix", EAppLanguage.es => $"Máx. {maxCount} elecciones", EAppLanguage.de => $"Höchstens {maxCount} Optionen", _ => $"At most {maxCount} choices" };
                else if (minCount >= 1 && maxCount == -1)
                    core = lang switch { EAppLanguage.fr => $"Au moins {minCount} choix", EAppLanguage.es => $"Al menos {minCount} elecciones", EAppLanguage.de => $"Mindestens {minCount} Optionen", _ => $"At least {minCount} choices" };
                else if (minCount >= 1 && maxCount > minCount)
                    core = lang switch { EAppLanguage.fr => $"Entre {minCount} et {maxCount} choix", EAppLanguage.es => $"Entre {minCount} y {maxCount} elecciones", EAppLanguage.de => $"Zwischen {minCount} und {maxCount} Optionen", _ => $"Between {minCount} and {maxCount} choices" };
                else
                    core = string.Empty;

                // Max per item detail
                if (maxPerItem > 1)
                {
                    // Appended only when an option may be picked more than once. With IMaxSelCount
                    // 3, the English text adds "max. 3× per option", joined to any existing core
                    // with " · " or standing alone when core is empty.
                    string detail = lang switch
                    {
                        EAppLanguage.fr => $"max. {maxPerItem}× par option",
                        EAppLanguage.es => $"máx. {maxPerItem}× por opción",
                        EAppLanguage.de => $"max. {maxPerItem}× pro Option",
                        _ => $"max. {maxPerItem}× per option"
                    };
                    core = string.IsNullOrEmpty(core) ? detail : core + " · " + detail;
                }

                // Extra price detail
                if (extraPrice > 0)
                {
                    // The surcharge wording depends on IncludingQty: with 2 included it reads "2
                    // included · +amount extra", and with none it reads "+amount beyond". The
                    // amount text comes from SystemConfig.FormatAmount. A zero or negative
                    // ExtraUnitPrice adds no price detail.
                    var priceStr = SystemConfig.FormatAmount(extraPrice);
                    string priceDetail;
                    if (included > 0)
                        priceDetail = lang switch
                        {
                            EAppLanguage.fr => $"{included} inclus · +{priceStr} supp.",
                            EAppLanguage.es => $"{included} incluido · +{priceStr} extra",
                            EAppLanguage.de => $"{included} inkl. · +{priceStr} Aufpreis",
                            _ => $"{included} included · +{priceStr} extra",
                        };
                    else
                        priceDetail = lang switch
                        {
                            EAppLanguage.fr => $"+{priceStr} au-delà",
                            EAppLanguage.es => $"+{priceStr} a partir de",
                            EAppLanguage.de => $"+{priceStr} Aufpreis",
                            _ => $"+{priceStr} beyond",
                        };
                    core = string.IsNullOrEmpty(core) ? priceDetail : core + " · " + priceDetail;
                }

                // For min 0, max -1, IMaxSelCount 2, a positive extra price and 1 included, the
                // English result is "Free selection · max. 2× per option · 1 included · +amount
                // extra".
                return core;
            }
        }
    }
}
