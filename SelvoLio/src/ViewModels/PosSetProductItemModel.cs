using System.Windows.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Pos;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ViewModel for individual product items in set menus or special offers
    /// Handles product selection with +/- buttons, modifiers, adjectives, and levels
    /// </summary>
    public class PosSetProductItemModel : BaseObject
    {
        /// <summary>
        /// One shared converter is used for every tile's colour parsing.
        /// </summary>
        private static readonly ColorTypeConverter S_ColorConverter = new ColorTypeConverter();
        private string _Name = string.Empty;
        private ICommand _InfoCommand;
        private Product _Product;
        private int _PriceType;
        private decimal _UnitPrice;
        private int _Qty;
        private int? _Level;
        /// <summary>
        /// Configured modifiers and adjectives for this product slot.
        /// Populated by the carousel when the product has children
        /// or carry-forward from a previous selection.
        /// </summary>
        public List<AddSalesOrderDetailInfo> ConfiguredDetails { get; set; } = new List<AddSalesOrderDetailInfo>();

        private string _ProductImageName = string.Empty;
        private string _BackColor = string.Empty;
        private string _TextColor = string.Empty;
        private string _BorderColor = string.Empty;
        private double _BorderWidth = 1.0;
        /// <summary>
        /// Kept as a string so XAML can bind it through its own converter.
        /// </summary>
        private string _CornerRadius = "10";
        private double _ImageHeight = 80;
        private double _FontSize = 14;
        private PosAppearanceConfig _PosAppearanceConfig = new PosAppearanceConfig();
        private int _HeightWithLabelAndImage = 160;
        private UIImageButtonConfig _InfoButton;


        /// <summary>
        /// Name prefers ExternalRef as translation key and falls back to the product name; product
        /// must not be null.
        /// </summary>
        public PosSetProductItemModel(Product product, int priceType)
        {
            _Product = product;
            _PriceType = priceType;
            _Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name ?? string.Empty);
            // Price is read once for the given price type; changing PriceType later does not
            // recompute UnitPrice.
            _UnitPrice = product.GetUnitPrice(priceType);
        }

        /// <summary>
        /// Touch / click command for product selection
        /// </summary>
        public ICommand TouchCommand { get; set; }

        /// <summary>
        /// Info command to open modifier form
        /// </summary>
        public ICommand InfoCommand
        {
            get => _InfoCommand;
            set
            {
                if (_InfoCommand == value) return;
                _InfoCommand = value;
                NotifyPropertyChanged(nameof(InfoCommand));
                NotifyPropertyChanged(nameof(HasInfoCommand));
            }
        }

        /// <summary>
        /// Indicates if info button is available
        /// </summary>
        public bool HasInfoCommand => InfoCommand != null;

        /// <summary>
        /// Actual product element to display (and make sales order for the total set)
        /// </summary>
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

        /// <summary>
        /// Price type index
        /// </summary>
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

        /// <summary>
        /// Name of the product
        /// </summary>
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

        /// <summary>
        /// Unit price of the product
        /// </summary>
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

        /// <summary>
        /// Quantity selected for this element 
        /// 0 or 1 typically for set menus
        /// </summary>
        public int Qty
        {
            get => _Qty;
            set
            {
                // Qty drives selection, badge and checkbox colour, so all of them are re-raised
                // together.
                if (_Qty == value) return;
                _Qty = value;
                NotifyPropertyChanged(nameof(Qty));
                NotifyPropertyChanged(nameof(IsSelected));
                NotifyPropertyChanged(nameof(ShowBadge));
                NotifyPropertyChanged(nameof(CheckboxBackgroundColor));
            }
        }

        /// <summary>
        /// Indicates if quantity > 0
        /// </summary>
        public bool IsSelected => Qty > 0;

        /// <summary>
        /// Show a badge when Qty > 1
        /// </summary>
        public bool ShowBadge => Qty > 1;


        /// <summary>
        /// Indicates if the product has a modifiers description
        /// </summary>
        public bool HasModifiers => !string.IsNullOrEmpty(Product?.ProductModifiersDescription);

        /// <summary>
        /// Indicates if product has adjectives
        /// </summary>
        public bool HasAdjectives => Product != null && (Product.IsAdjectiveRequired || Product.IsAdjective2Required || Product.IsAdjective3Required);

        /// <summary>
        /// First adjective
        /// </summary>
        public string Adjective1 { get; set; }

        /// <summary>
        /// Second adjective
        /// </summary>
        public string Adjective2 { get; set; }

        /// <summary>
        /// Third adjective
        /// </summary>
        public string Adjective3 { get; set; }

        /// <summary>
        /// Level assigned to this product
        /// </summary>
        public int? Level
        {
            get => _Level;
            set
            {
                if (_Level == value) return;
                _Level = value;
                NotifyPropertyChanged(nameof(Level));
            }
        }

        /// <summary>
        /// Set unit sell price for this product
        /// </summary>
        public decimal SetUnitSellPrice => Product?.SetUnitSellPrice ?? 0;

        /// <summary>
        /// Product image name for display
        /// </summary>
        public string ProductImageName
        {
            get => _ProductImageName;
            set
            {
                if (_ProductImageName == value) return;
                _ProductImageName = value;
                NotifyPropertyChanged(nameof(ProductImageName));
            }
        }

        /// <summary>
        /// Background color for the checkbox when selected
        /// </summary>
        public string CheckboxBackgroundColor => IsSelected ? BorderColor : "Transparent";

        /// <summary>
        /// Background color for the product item
        /// </summary>
        public string BackColor
        {
            get => _BackColor;
            set
            {
                if (_BackColor == value) return;
                _BackColor = value;
                // Changing the raw colour string does not raise BackColorValue, so bindings on the
                // parsed value only refresh when re-read.
                NotifyPropertyChanged(nameof(BackColor));
            }
        }

        /// <summary>
        /// Text color for the product name and price
        /// </summary>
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

        /// <summary>
        /// Border color for the product item
        /// </summary>
        public string BorderColor
        {
            get => _BorderColor;
            set
            {
                if (_BorderColor == value) return;
                _BorderColor = value;
                // BorderColorValue is not raised here either; bind the parsed value only where the
                // colour is fixed before display.
                NotifyPropertyChanged(nameof(BorderColor));
                NotifyPropertyChanged(nameof(CheckboxBackgroundColor));
            }
        }

        /// <summary>
        /// Border width for the product item
        /// </summary>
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

        /// <summary>
        /// Corner radius for the product item
        /// </summary>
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

        /// <summary>
        /// Image height for the product image
        /// </summary>
        public double ImageHeight
        {
            get => _ImageHeight;
            set
            {
                if (_ImageHeight == value) return;
                _ImageHeight = value;
                NotifyPropertyChanged(nameof(ImageHeight));
            }
        }

        /// <summary>
        /// Font size for the name text
        /// </summary>
        public double FontSize
        {
            get => _FontSize;
            set
            {
                if (_FontSize == value) return;
                _FontSize = value;
                NotifyPropertyChanged(nameof(FontSize));
            }
        }

        /// <summary>
        /// Appearance configuration reference for configurable checkbox
        /// </summary>
        public PosAppearanceConfig PosAppearanceConfig
        {
            get => _PosAppearanceConfig;
            set
            {
                if (_PosAppearanceConfig == value) return;
                _PosAppearanceConfig = value;
                NotifyPropertyChanged(nameof(PosAppearanceConfig));
            }
        }

        /// <summary>
        /// Desired total height (image + label) corresponding to the desired production size
        /// </summary>
        public int HeightWithLabelAndImage
        {
            get => _HeightWithLabelAndImage;
            set
            {
                if (_HeightWithLabelAndImage == value) return;
                _HeightWithLabelAndImage = value;
                NotifyPropertyChanged(nameof(HeightWithLabelAndImage));
            }
        }

        /// <summary>
        /// Parsed background color for XAML binding
        /// </summary>
        public Microsoft.Maui.Graphics.Color BackColorValue => ParseColor(_BackColor, Microsoft.Maui.Graphics.Colors.Transparent);

        /// <summary>
        /// Parsed border color for XAML binding
        /// </summary>
        public Microsoft.Maui.Graphics.Color BorderColorValue => ParseColor(_BorderColor, Microsoft.Maui.Graphics.Colors.Transparent);

        /// <summary>
        /// Parse color string using ColorTypeConverter and return Color
        /// </summary>
        static Microsoft.Maui.Graphics.Color ParseColor(string colorString, Microsoft.Maui.Graphics.Color fallback)
        {
            // Null, empty or unparsable strings all fall back to the given colour instead of
            // throwing, so a bad config value only hides the colour.
            if (string.IsNullOrEmpty(colorString)) return fallback;
            try
            {
                return (Microsoft.Maui.Graphics.Color)S_ColorConverter.ConvertFromInvariantString(colorString);
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Info button configuration with background and border for image overlay
        /// </summary>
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
    }
}
