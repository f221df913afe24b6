/*
 * Represents one product that can be picked in a set's choice list and exposes its bindable state
 * for both line and tile layouts through IKioskChoiceItemModel. The constructor fixes the
 * translated name and the unit price for the given price type. Afterwards, callers drive the item
 * by setting Qty, the colours, the sizes and the button configs. Qty alone drives the selection
 * state and the quantity badges. The price shown is the product's set surcharge, not its unit
 * price. Setters ignore unchanged values and raise the dependent properties together.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace SelvoLio.ViewModels
{
    public class KioskSetProductItemModel : BaseObject, IKioskChoiceItemModel
    {
        private ICommand _InfoCommand;
        private Product _Product;
        private int _PriceType;
        private string _Name = string.Empty;
        private decimal _UnitPrice;
        private int _Qty;
        private bool _IsUnavailable;
        private string _UnavailableMessage = string.Empty;
        private bool _IsIncludedExtra;
        private UIImageButtonConfig _InfoButton;
        private UIButtonConfig _ItemLineButtonConfig;
        private UIButtonConfig _ItemTileButtonConfig;
        private UITextConfig _PriceTextConfig;
        public List<AddSalesOrderDetailInfo> ConfiguredDetails { get; set; } = new List<AddSalesOrderDetailInfo>();
        private string _ProductImageName = string.Empty;
        private string _BackColor = string.Empty;
        private string _BorderColor = string.Empty;
        private string _OnPrimaryColor = string.Empty;
        private double _BorderWidth = 1;
        private string _CornerRadius = "10";
        private KioskAppearanceConfig _KioskAppearanceConfig = new KioskAppearanceConfig();
        public KioskSetProductItemModel(Product product, int priceType)
        {
            _Product = product;
            _PriceType = priceType;
            // The external reference, when present, is the translation key; the plain name, or an
            // empty string, is the fallback text.
            _Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty);
            // The unit price is read once here for priceType; setting PriceType later does not
            // recompute it.
            _UnitPrice = product.GetUnitPrice(priceType);
        }

        public ICommand TouchCommand { get; set; }
        public ICommand InfoCommand
        {
            get => _InfoCommand;
            set
            {
                if (_InfoCommand == value) return;
                _InfoCommand = value;
                NotifyPropertyChanged(nameof(InfoCommand));
                // HasInfoCommand is derived from the command, so clearing or assigning a command
                // also toggles it.
                NotifyPropertyChanged(nameof(HasInfoCommand));
            }
        }

        public bool HasInfoCommand => InfoCommand != null;
        public Product Product
        {
            get => _Product;
            set
            {
                if (_Product == value) return;
                _Product = value;
                NotifyPropertyChanged(nameof(Product));
            }
        }
        public int PriceType
        {
            get => _PriceType;
            set
            {
                if (_PriceType == value) return;
                _PriceType = value;
                NotifyPropertyChanged(nameof(PriceType));
            }
        }
        public string Name
        {
            get => _Name;
            set
            {
                if (_Name == value) return;
                _Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }
        public decimal UnitPrice
        {
            get => _UnitPrice;
            set
            {
                if (_UnitPrice == value) return;
                _UnitPrice = value;
                NotifyPropertyChanged(nameof(UnitPrice));
            }
        }
        public int Qty
        {
            get => _Qty;
            set
            {
                if (_Qty == value) return;
                _Qty = value;
                NotifyPropertyChanged(nameof(Qty));
                // IsSelected, the badges and QtyText all derive from Qty, so each is re-raised
                // here. For example, going from 0 to 1 selects the item without a badge, and going
                // from 1 to 2 shows the "x2" badge.
                NotifyPropertyChanged(nameof(IsSelected));
                NotifyPropertyChanged(nameof(ShowBadge));
                NotifyPropertyChanged(nameof(ShowQtyBadge));
                NotifyPropertyChanged(nameof(ShowTileQtyBadge));
                NotifyPropertyChanged(nameof(QtyText));
            }
        }
        public bool IsSelected => Qty > 0;
        public bool IsUnavailable
        {
            get => _IsUnavailable;
            set
            {
                if (_IsUnavailable == value) return;
                _IsUnavailable = value;
                NotifyPropertyChanged(nameof(IsUnavailable));
            }
        }
        public string UnavailableMessage
        {
            get => _UnavailableMessage;
            set
            {
                if (_UnavailableMessage == value) return;
                _UnavailableMessage = value;
                NotifyPropertyChanged(nameof(UnavailableMessage));
            }
        }
        public UITextConfig UnavailableTextConfig { get; set; }
        /// <summary>
        /// A single pick shows no badge; the count appears only from two upwards.
        /// </summary>
        public bool ShowBadge => Qty > 1;
        /// <summary>
        /// True only when the product carries a non-empty modifiers description.
        /// </summary>
        public bool HasModifiers => !string.IsNullOrEmpty(Product?.ProductModifiersDescription);
        /// <summary>
        /// True when the product requires any of its three adjective choices; false without a
        /// product.
        /// </summary>
        public bool HasAdjectives => Product != null && (Product.IsAdjectiveRequired || Product.IsAdjective2Required || Product.IsAdjective3Required);
        public string Adjective1 { get; set; }
        public string Adjective2 { get; set; }
        public string Adjective3 { get; set; }
        /// <summary>
        /// The set surcharge, or zero when there is no product; this, not UnitPrice, is the price
        /// the choice list shows.
        /// </summary>
        public decimal SetUnitSellPrice => Product?.SetUnitSellPrice ?? 0m;
        public bool IsIncludedExtra
        {
            get => _IsIncludedExtra;
            set
            {
                if (_IsIncludedExtra == value) return;
                _IsIncludedExtra = value;
                NotifyPropertyChanged(nameof(IsIncludedExtra));
                // An included extra hides the set surcharge, so both price flags depend on this
                // value.
                NotifyPropertyChanged(nameof(ShowSetPrice));
                NotifyPropertyChanged(nameof(ShowPrice));
            }
        }
        /// <summary>
        /// Shown only for a non-zero surcharge on an item that is not an included extra.
        /// </summary>
        public bool ShowSetPrice => SetUnitSellPrice != 0 && !IsIncludedExtra;
        public string ProductImageName
        {
            get => _ProductImageName;
            set
            {
                if (_ProductImageName == value) return;
                _ProductImageName = value;
                // ProductImage changes only here, resolved from the image name through the tile
                // image converter.
                ProductImage = Converters.ProductImageToImageSourceConverter.ResolveTileImageSource(value);
                NotifyPropertyChanged(nameof(ProductImageName));
            }
        }
        public ImageSource ProductImage { get; private set; }
        public bool HasProductImage => ProductImage != null;
        /// <summary>
        /// Without an image, the filler row takes the remaining height as Star; with one, it
        /// collapses to zero.
        /// </summary>
        public GridLength BottomFillerRowHeight => HasProductImage ? new GridLength(0) : GridLength.Star;
        
        public string BackColor
        {
            get => _BackColor;
            set
            {
                if (_BackColor == value) return;
                _BackColor = value;
                NotifyPropertyChanged(nameof(BackColor));
            }
        }
        public string BorderColor
        {
            get => _BorderColor;
            set
            {
                if (_BorderColor == value) return;
                _BorderColor = value;
                NotifyPropertyChanged(nameof(BorderColor));
                // The selection badge reuses the border colour, so it is re-raised too.
                NotifyPropertyChanged(nameof(SelectionBadgeColor));
            }
        }
        public string OnPrimaryColor
        {
            get => _OnPrimaryColor;
            set
            {
                if (_OnPrimaryColor == value) return;
                _OnPrimaryColor = value;
                NotifyPropertyChanged(nameof(OnPrimaryColor));
            }
        }
        public double BorderWidth
        {
            get => _BorderWidth;
            set
            {
                if (_BorderWidth == value) return;
                _BorderWidth = value;
                NotifyPropertyChanged(nameof(BorderWidth));
            }
        }
        public string CornerRadius
        {
            get => _CornerRadius;
            set
            {
                if (_CornerRadius == value) return;
                _CornerRadius = value;
                NotifyPropertyChanged(nameof(CornerRadius));
            }
        }
        // Tile text colour (follows the selection) and sizes, set by the set overlay.
        private string _TextColor = string.Empty;
        public string TextColor
        {
            get => _TextColor;
            set
            {
                if (_TextColor == value) return;
                _TextColor = value;
                NotifyPropertyChanged(nameof(TextColor));
            }
        }
        public double HeightWithLabelAndImage { get; set; } = -1;
        public double ImageHeight { get; set; } = -1;
        public double FontSize { get; set; } = 14;
        public KioskAppearanceConfig KioskAppearanceConfig
        {
            get => _KioskAppearanceConfig;
            set
            {
                if (_KioskAppearanceConfig == value) return;
                _KioskAppearanceConfig = value;
                NotifyPropertyChanged(nameof(KioskAppearanceConfig));
            }
        }
        /// <summary>
        /// Parsed from the backing field on every read, with Transparent for an empty or unparsable
        /// value.
        /// </summary>
        public Microsoft.Maui.Graphics.Color BackColorValue => ParseColor(_BackColor, Microsoft.Maui.Graphics.Colors.Transparent);
        public Microsoft.Maui.Graphics.Color BorderColorValue => ParseColor(_BorderColor, Microsoft.Maui.Graphics.Colors.Transparent);
        private static readonly ColorTypeConverter S_ColorConverter = new();
        /// <summary>
        /// Empty strings and any string the converter rejects both yield the fallback. For example,
        /// "#1A73E8" parses, while "blue-ish" gives Transparent for these callers. One static
        /// converter is shared by every item.
        /// </summary>
        private static Microsoft.Maui.Graphics.Color ParseColor(string colorString, Microsoft.Maui.Graphics.Color fallback)
        {
            if (string.IsNullOrEmpty(colorString)) return fallback;
            try { return (Microsoft.Maui.Graphics.Color)S_ColorConverter.ConvertFromInvariantString(colorString); }
            catch { return fallback; }
        }
        public UIImageButtonConfig InfoButton
        {
            get => _InfoButton;
            set
            {
                if (_InfoButton == value) return;
                _InfoButton = value;
                NotifyPropertyChanged(nameof(InfoButton));
            }
        }
        public UIButtonConfig ItemLineButtonConfig
        {
            get => _ItemLineButtonConfig;
            set
            {
                if (_ItemLineButtonConfig == value) return;
                _ItemLineButtonConfig = value;
                NotifyPropertyChanged(nameof(ItemLineButtonConfig));
            }
        }
        public UIButtonConfig ItemTileButtonConfig
        {
            get => _ItemTileButtonConfig;
            set
            {
                if (_ItemTileButtonConfig == value) return;
                _ItemTileButtonConfig = value;
                NotifyPropertyChanged(nameof(ItemTileButtonConfig));
            }
        }
        public UITextConfig PriceTextConfig
        {
            get => _PriceTextConfig;
            set
            {
                if (_PriceTextConfig == value) return;
                _PriceTextConfig = value;
                NotifyPropertyChanged(nameof(PriceTextConfig));
            }
        }

        /// <summary>
        /// These interface members describe the choice item: the set surcharge is its only price,
        /// it has no secondary price and no quantity counter, and so the plus and minus commands
        /// are null.
        /// </summary>
        public bool ShowPrice => ShowSetPrice;
        public decimal Price => SetUnitSellPrice;
        public bool ShowSecondaryPrice => false;
        public decimal SecondaryPrice => 0m;
        public string SelectionBadgeColor => BorderColor;
        public bool ShowQtyBadge => ShowBadge;
        public bool ShowTileQtyBadge => ShowBadge;
        /// <summary>
        /// Formats the count without decimals; for example, Qty 3 gives "x3".
        /// </summary>
        public string QtyText => $"x{Qty:0}";
        public bool HasCounter => false;
        public ICommand PlusQtyCommand => null;
        public ICommand MinusQtyCommand => null;
    }
}
