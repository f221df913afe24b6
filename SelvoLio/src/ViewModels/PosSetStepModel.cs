/*
 * Holds the state of one step in a multi-step product-set selection screen. That state covers its
 * position, page identity, name, minimum and maximum selection counts, the products it offers and
 * the look of its step indicator. Each settable property stores into a backing field and calls
 * NotifyPropertyChanged only when the value actually changes. The rule badge, single-select flag,
 * translated name and total quantity are recomputed on every read from those fields and from
 * Items. No setter here raises a change for those derived properties by name, so a caller changing
 * counts, name or items must account for that. The constructor sets identity and limits, and
 * level, flags, command and styling are assigned afterwards by whoever builds the step.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Derives from BaseObject, which supplies the NotifyPropertyChanged call used by every setter
    /// below.
    /// </summary>
    public class PosSetStepModel : BaseObject
    {
        #region Properties
        /// <summary>
        /// Only stored and notified; nothing in this class reads it to fill the styling properties,
        /// which are assigned one by one.
        /// </summary>
        private PosAppearanceConfig _PosAppearanceConfig;
        private string _PageId;
        private int _Index;
        private int _Level;
        /// <summary>
        /// Starts empty, but the constructor overwrites it with whatever name is passed, null
        /// included; it is passed along with _PageId to the translation service.
        /// </summary>
        private string _Name = string.Empty;
        private int _GMinSelCount;
        /// <summary>
        /// A negative maximum is read as no upper limit by RuleDescription, and a maximum of
        /// exactly 1 makes IsRadio true whatever the minimum is.
        /// </summary>
        private int _GMaxSelCount;
        private bool _IsSelected;
        private bool _IsCompleted;
        private bool _IsLast;

        /// <summary>
        /// Created once and never replaced, so views can bind to the same collection for the step's
        /// lifetime; TotalQty sums the Qty of its entries and is 0 when it is empty.
        /// </summary>
        public ObservableCollection<PosSetProductItemModel> Items { get; } = new ObservableCollection<PosSetProductItemModel>();

        /// <summary>
        /// Takes identity and selection limits only; Level starts at 0 and IsSelected, IsCompleted
        /// and IsLast start false until the owner sets them.
        /// </summary>
        public PosSetStepModel(int index, string pageId, string name, int gMinSelCount, int gMaxSelCount)
        {
            _Index = index;
            _PageId = pageId;
            _Name = name;
            _GMinSelCount = gMinSelCount;
            _GMaxSelCount = gMaxSelCount;
        }

        /// <summary>
        /// Settable so the owner can attach the action run when this step is picked; it stays null
        /// until assigned.
        /// </summary>
        public ICommand SelectStepCommand { get; set; }
        #endregion

        #region UI Styling
        /// <summary>
        /// Colour values are held as strings and start empty until assigned; the numeric defaults
        /// give a 50 by 50 indicator with border width 1, font size 16 and title font size 12.
        /// </summary>
        private string _PrimaryColor = string.Empty;
        private string _OnPrimaryColor = string.Empty;
        private string _OnSurfaceColor = string.Empty;
        private string _BackgroundColor = string.Empty;
        private string _BorderColor = string.Empty;
        private double _BorderWidth = 1;
        /// <summary>
        /// CornerRadius and Margin are held as strings, here "10" and "0", rather than as numbers.
        /// </summary>
        private string _CornerRadius = "10";
        private double _Width = 50;
        private double _Height = 50;
        private double _FontSize = 16;
        private string _TextColor = string.Empty;
        private double _TitleFontSize = 12;
        private string _Margin = "0";

        public PosAppearanceConfig PosAppearanceConfig
        {
            get => _PosAppearanceConfig;
            set
            {
                // Assigning the value already held returns early and raises no notification; every
                // setter in this class uses the same guard.
                if (_PosAppearanceConfig == value) return;
                 _PosAppearanceConfig = value;
                NotifyPropertyChanged();
            }
        }

        public string PageId
        {
            get => _PageId;
            set
            {
                // Changing PageId or Name alters TranslatedPageName on its next read, but nothing
                // here notifies TranslatedPageName by name.
                if (_PageId == value) return;
                _PageId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Nom de la page traduit dynamiquement via ProductPageTranslationService.
        /// Utilise PageId pour identifier la page.
        /// </summary>
        public string TranslatedPageName => ProductPageTranslationService.GetTranslatedName(_PageId, _Name);

        public int Index
        {
            get => _Index;
            set
            {
                if (_Index == value) return;
                _Index = value;
                NotifyPropertyChanged();
            }
        }

        public int Level
        {
            get => _Level;
            set
            {
                if (_Level == value) return;
                _Level = value;
                NotifyPropertyChanged();
            }
        }

        public string Name
        {
            get => _Name;
            set
            {
                if (_Name == value) return;
                _Name = value;
                NotifyPropertyChanged();
            }
        }

        public int GMinSelCount {
            get => _GMinSelCount;
            set
            {
                if(_GMinSelCount == value) return;
                _GMinSelCount = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// IsRadio and RuleDescription depend on this value yet are not notified by name when it
        /// changes, so bound views may need a separate refresh.
        /// </summary>
        public int GMaxSelCount {
            get => _GMaxSelCount;
            set
            {
                if(_GMaxSelCount == value) return;
                _GMaxSelCount = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True when the step is single-select (at most one item).
        /// </summary>
        public bool IsRadio => GMaxSelCount == 1;

        public bool IsSelected {
            get => _IsSelected;
            set
            {
                if(_IsSelected == value) return;
                _IsSelected = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True when quantity limits for this step have been satisfied.
        /// </summary>
        public bool IsCompleted
        {
            // Only stored here; nothing in this class compares TotalQty with the limits to set it.
            get => _IsCompleted;
            set
            {
                if (_IsCompleted == value) return;
                _IsCompleted = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>True for the last step of the menu.</summary>
        public bool IsLast
        {
            // A stored flag set by the owner; this class does not derive it from Index or from any
            // step count.
            get => _IsLast;
            set
            {
                if (_IsLast == value) return;
                _IsLast = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>Total quantity across all selected items in this step.</summary>
        public int TotalQty => Items.Sum(i => i.Qty);

        /// <summary>Localised badge showing how many items are required.</summary>
        public string RuleDescription
        {
            get
            {
                // Checks run in order and the first match wins; min 0 with a negative max means no
                // rule, giving an empty badge.
                if (GMinSelCount == 0 && GMaxSelCount < 0) return string.Empty;

                // Checked before the equality and zero-minimum cases, so min 0, max 1 reads
                // "Choose 1 item" rather than "Up to 1 item(s)".
                if (GMaxSelCount == 1)
                    return BusinessContext.Current.CurrentLanguage switch
                    {
                        EAppLanguage.fr_FR => "Choisissez 1 produit",
                        EAppLanguage.es_SP => "Elija 1 artículo",
                        EAppLanguage.de_DE => "Wählen Sie 1 Artikel",
                        _ => "Choose 1 item",
                    };

                // Exact count, for example min 3 and max 3 give "Choose 3 item(s)" in English.
                if (GMinSelCount == GMaxSelCount)
                    return BusinessContext.Current.CurrentLanguage switch
                    {
                        EAppLanguage.fr_FR => $"Choisissez {GMaxSelCount} produit(s)",
                        EAppLanguage.es_SP => $"Elija {GMaxSelCount} artículo(s)",
                        EAppLanguage.de_DE => $"Wählen Sie {GMaxSelCount} Artikel",
                        _ => $"Choose {GMaxSelCount} item(s)",
                    };

                // Here max is neither 1 nor equal to min, for example min 0 and max 5 give "Up to
                // 5 item(s)"; min 0 with a negative max was already handled above.
                if (GMinSelCount == 0)
                    return BusinessContext.Current.CurrentLanguage switch
                    {
                        EAppLanguage.fr_FR => $"Jusqu'à {GMaxSelCount} produit(s)",
                        EAppLanguage.es_SP => $"Hasta {GMaxSelCount} artículo(s)",
                        EAppLanguage.de_DE => $"Bis zu {GMaxSelCount} Artikel",
                        _ => $"Up to {GMaxSelCount} item(s)",
                    };

                // A negative max with a nonzero min, for example min 2 and max -1, gives "At least
                // 2 item(s)".
                if (GMaxSelCount < 0)
                    return BusinessContext.Current.CurrentLanguage switch
                    {
                        EAppLanguage.fr_FR => $"Au minimum {GMinSelCount} produit(s)",
                        EAppLanguage.es_SP => $"Al menos {GMinSelCount} artículo(s)",
                        EAppLanguage.de_DE => $"Mindestens {GMinSelCount} Artikel",
                        _ => $"At least {GMinSelCount} item(s)",
                    };

                // Remaining bounded range, for example min 2 and max 4 give "2 to 4 item(s)"; any
                // language other than French, Spanish or German falls through to the English text.
                return BusinessContext.Current.CurrentLanguage switch
                {
                    EAppLanguage.fr_FR => $"{GMinSelCount} à {GMaxSelCount} produit(s)",
                    EAppLanguage.es_SP => $"{GMinSelCount} a {GMaxSelCount} artículo(s)",
                    EAppLanguage.de_DE => $"{GMinSelCount} bis {GMaxSelCount} Artikel",
                    _ => $"{GMinSelCount} to {GMaxSelCount} item(s)",
                };
            }
        }

        public string PrimaryColor
        {
            get => _PrimaryColor;
            set
            {
                if (_PrimaryColor == value) return;
                _PrimaryColor = value;
                NotifyPropertyChanged();
            }
        }

        public string OnPrimaryColor
        {
            get => _OnPrimaryColor;
            set
            {
                if (_OnPrimaryColor == value) return;
                _OnPrimaryColor = value;
                NotifyPropertyChanged();
            }
        }

        public string OnSurfaceColor
        {
            get => _OnSurfaceColor;
            set
            {
                if (_OnSurfaceColor == value) return;
                _OnSurfaceColor = value;
                NotifyPropertyChanged();
            }
        }

        public string BackgroundColor
        {
            get => _BackgroundColor;
            set
            {
                if (_BackgroundColor == value) return;
                _BackgroundColor = value;
                NotifyPropertyChanged();
            }
        }

        public string BorderColor
        {
            get => _BorderColor;
            set
            {
                if (_BorderColor == value) return;
                _BorderColor = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Doubles are compared exactly, so a value differing only by rounding noise still counts
        /// as a change and notifies.
        /// </summary>
        public double BorderWidth
        {
            get => _BorderWidth;
            set
            {
                if (_BorderWidth == value) return;
                _BorderWidth = value;
                NotifyPropertyChanged();
            }
        }

        public string CornerRadius
        {
            get => _CornerRadius;
            set
            {
                if (_CornerRadius == value) return;
                _CornerRadius = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Width and Height default to 50 and are set independently; nothing here keeps them equal.
        /// </summary>
        public double Width
        {
            get => _Width;
            set
            {
                if (_Width == value) return;
                _Width = value;
                NotifyPropertyChanged();
            }
        }

        public double Height
        {
            get => _Height;
            set
            {
                if (_Height == value) return;
                _Height = value;
                NotifyPropertyChanged();
            }
        }

        public double FontSize
        {
            get => _FontSize;
            set
            {
                if (_FontSize == value) return;
                _FontSize = value;
                NotifyPropertyChanged();
            }
        }

        public string TextColor
        {
            get => _TextColor;
            set
            {
                if (_TextColor == value) return;
                _TextColor = value;
                NotifyPropertyChanged();
            }
        }

        public double TitleFontSize
        {
            get => _TitleFontSize;
            set
            {
                if (_TitleFontSize == value) return;
                _TitleFontSize = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Like the other styling members, Margin is only stored and notified, with no validation
        /// of its string content.
        /// </summary>
        public string Margin
        {
            get => _Margin;
            set
            {
                if (_Margin == value) return;
                _Margin = value;
                NotifyPropertyChanged();
            }
        }
        #endregion
    }
}
