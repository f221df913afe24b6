/*
 * Bindable model for one product tile on a kiosk product page, holding the page item, its display
 * name, price, style, image and the commands for touching the tile and opening its info sheet.
 * Most values arrive through the constructor. The stock flags are set afterwards and decide which
 * of the style's messages the tile shows.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using System.Windows.Input;

namespace SelvoLio.ViewModels
{
    public class KioskProductItemModel : BaseObject
    {
        /// <summary>
        /// Backing fields are assigned directly, so no change events fire here; the two commands
        /// can be set only in this constructor.
        /// </summary>
        public KioskProductItemModel(ProductItem productItem, KioskProductPageModel productPageModel, string name, decimal? unitPrice, string unitPriceString, KioskProductTileStyle style, Microsoft.Maui.Controls.ImageSource productImage,
            ICommand showInfoProductCommand, ICommand touchItemCommand)
        {
            _ProductItem = productItem;
            _ProductPageModel = productPageModel;
            _Name = name;
            _UnitPrice = unitPrice;
            _UnitPriceString = unitPriceString;
            Style = style;
            ProductImage = productImage;
            TouchItemCommand = touchItemCommand;
            ShowInfoProductCommand = showInfoProductCommand;
        }

        public KioskProductTileStyle Style { get; }
        public Microsoft.Maui.Controls.ImageSource ProductImage { get; }
        /// <summary>
        /// ProductImage is fixed at construction, so this value and the filler row height never
        /// change for a tile.
        /// </summary>
        public bool HasProductImage => ProductImage != null;

        // Quand il n'y a pas d'image, on fait expand la ligne de remplissage en bas de la grille pour garder
        // le texte du bouton collé en bas. Sinon on la replie à zéro pour laisser la place à l'image (2*).
        public Microsoft.Maui.GridLength BottomFillerRowHeight => HasProductImage
            ? new Microsoft.Maui.GridLength(0)
            : Microsoft.Maui.GridLength.Star;

        // L'icône n'apparaît que si la commande est fournie par la page.
        public bool CanShowInfo => ShowInfoProductCommand != null;

        private ProductItem _ProductItem;
        public ProductItem ProductItem
        {
            get { return _ProductItem; }
            set
            {
                if (_ProductItem == value)
                    return;
                _ProductItem = value;
                NotifyPropertyChanged(nameof(ProductItem));
            }
        }

        private KioskProductPageModel _ProductPageModel;
        public KioskProductPageModel ProductPageModel
        {
            get { return _ProductPageModel; }
        }

        private string _Name = string.Empty;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name == value)
                    return;
                _Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        private bool _IsUnavailable;
        public bool IsUnavailable
        {
            get { return _IsUnavailable; }
            set
            {
                if (_IsUnavailable == value)
                    return;
                _IsUnavailable = value;
                NotifyPropertyChanged(nameof(IsUnavailable));
            }
        }

        private bool _IsOutOfStock;
        public bool IsOutOfStock
        {
            get { return _IsOutOfStock; }
            set
            {
                if (_IsOutOfStock == value)
                    return;
                _IsOutOfStock = value;
                NotifyPropertyChanged(nameof(IsOutOfStock));
                // UnavailableMessage reads IsOutOfStock, so it is raised here; IsUnavailable's
                // setter raises no message change because the message does not read it.
                NotifyPropertyChanged(nameof(UnavailableMessage));
            }
        }

        public string UnavailableMessage
        {
            // Out of stock gives Style.OutOfStockMessage; every other case, including a product in
            // stock, gives Style.UnavailableMessage, so it is up to the view when to show it.
            get { return IsOutOfStock ? Style.OutOfStockMessage : Style.UnavailableMessage; }
        }


        private decimal? _UnitPrice;
        public decimal? UnitPrice
        {
            get { return _UnitPrice; }
            set
            {
                // UnitPrice and UnitPriceString are separate values; setting one does not update
                // the other.
                if (_UnitPrice == value)
                    return;
                _UnitPrice = value;
                NotifyPropertyChanged(nameof(UnitPrice));
            }
        }

        private string _UnitPriceString = string.Empty;
        public string UnitPriceString
        {
            get { return _UnitPriceString; }
            set
            {
                if (_UnitPriceString == value)
                    return;
                _UnitPriceString = value;
                NotifyPropertyChanged(nameof(UnitPriceString));
            }
        }

        public ICommand? TouchItemCommand { get; private set; }

        public ICommand? ShowInfoProductCommand { get; private set; }

        // Text and image configs of the order page that the tile's controls take as they are.
        public Brimera.Objects.UIConfig.UIImageConfig ImageConfig { get; set; }
        /// <summary>
        /// Like ImageConfig, these configs raise no change event, so a value set after the tile is
        /// bound is not pushed to the view.
        /// </summary>
        public Brimera.Objects.UIConfig.UITextConfig TextConfig { get; set; }
        public Brimera.Objects.UIConfig.UITextConfig PriceTextConfig { get; set; }
        public Brimera.Objects.UIConfig.UITextConfig UnavailableTextConfig { get; set; }
        public Brimera.Objects.UIConfig.UIBorderConfig UnavailableBorderConfig { get; set; }
    }
}
