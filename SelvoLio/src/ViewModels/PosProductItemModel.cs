/*
 * Holds the display state of one product tile in a point-of-sale product grid. The state covers
 * the product item and its owning page model, the tile's grid row and column, and its name, price
 * and price text. It also holds stock flags, fonts, sizes and string colors, plus the touch and
 * info commands the caller passes in. Each settable property raises a change notification only
 * when its value actually changes. Each color string also re-announces a matching Color-typed
 * property, which parses the string through one shared converter. The tile's linear position is
 * derived from its row, its column and the page model's column count.
 */
#nullable disable
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using System;
using Microsoft.Maui.Converters;
using System.Linq;
using System.Windows.Input;
using SelvoLio.Views;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace SelvoLio.ViewModels
{
    public class PosProductItemModel : BaseObject
    {
        /// <summary>
        /// A single converter instance is shared by every tile and reused by ParseColor, so no
        /// converter is created per parse.
        /// </summary>
        private readonly static Microsoft.Maui.Graphics.Converters.ColorTypeConverter S_ColorConverter = new Microsoft.Maui.Graphics.Converters.ColorTypeConverter();
        /// <summary>
        /// Non-null from construction, so readers get a default config until a caller replaces it;
        /// replacing it raises no change notification.
        /// </summary>
        public UIImageButtonConfig InfoButtonConfig { get; set; } = new UIImageButtonConfig();
        #region Ctors

        /// <summary>
        /// The constructor writes the backing fields directly instead of going through the setters,
        /// so no change notifications fire while the tile is built. productPageModel must be
        /// non-null for Index to work. unitPriceString is stored exactly as given next to
        /// unitPrice, not derived from it.
        /// </summary>
        public PosProductItemModel(ProductItem productItem, PosProductPageModel productPageModel, int priceType, int row, int column, string name, decimal? unitPrice, string unitPriceString, ICommand showInfoProductCommand, ICommand touchItemCommand)
        {
            _ProductItem = productItem;
            _ProductPageModel = productPageModel;
            _PriceType = priceType;
            _Row = row;
            _Column = column;
            _Name = name;
            _UnitPrice = unitPrice;
            _UnitPriceString = unitPriceString;

            TouchItemCommand = touchItemCommand;
            ShowInfoProductCommand = showInfoProductCommand;
        }
        #endregion

        private int _PriceType;
        public int PriceType
        {
            get => _PriceType;
            set
            {
                // Assigning the price type it already holds returns early and raises nothing.
                if (_PriceType.Equals(value))
                    return;

                _PriceType = value;
                NotifyPropertyChanged("PriceType");
            }
        }
        private ProductItem _ProductItem;
        public ProductItem ProductItem
        {
            get => _ProductItem;
            set
            {
                // Compared by reference: a different ProductItem instance with identical data
                // still replaces the field and notifies.
                if (ReferenceEquals(_ProductItem, value))
                    return;

                _ProductItem = value;
                NotifyPropertyChanged("ProductItem");
            }
        }
        private PosProductPageModel _ProductPageModel;
        /// <summary>
        /// Read-only; the page model is fixed by the constructor, and Index depends on it.
        /// </summary>
        public PosProductPageModel ProductPageModel => _ProductPageModel;

        #region Posproduct Item component

        private string _Name = string.Empty;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name == value) return;
                _Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        private string _BackColor = "Transparent";
        public string BackColor
        {
            get { return _BackColor; }
            set
            {
                if (_BackColor == value) return;
                _BackColor = value;
                NotifyPropertyChanged(nameof(BackColor));
                // BackColorValue is computed from _BackColor and has no setter of its own, so it
                // must be re-announced here for listeners to pick up the newly parsed Color.
                NotifyPropertyChanged(nameof(BackColorValue));
            }
        }

        private string _TextColor = "Black";
        public string TextColor
        {
            get { return _TextColor; }
            set
            {
                if (_TextColor == value) return;
                _TextColor = value;
                NotifyPropertyChanged(nameof(TextColor));
                // TextColorValue parses _TextColor, so it is re-announced together with the
                // string.
                NotifyPropertyChanged(nameof(TextColorValue));
            }
        }

        private int _Row;
        public int Row
        {
            get { return _Row; }
            set
            {
                if (_Row == value) return;
                _Row = value;
                NotifyPropertyChanged(nameof(Row));
            }
        }

        private int _Column;
        public int Column
        {
            get { return _Column; }
            set
            {
                if (_Column == value) return;
                _Column = value;
                NotifyPropertyChanged(nameof(Column));
            }
        }

        // ── Stock display properties ──────────────────────────────────────────────

        private bool _IsUnavailable;
        public bool IsUnavailable
        {
            get => _IsUnavailable;
            set { if (_IsUnavailable == value) return; _IsUnavailable = value; NotifyPropertyChanged(nameof(IsUnavailable)); }
        }

        private string _StockText;
        public string StockText
        {
            get => _StockText;
            set { if (_StockText == value) return; _StockText = value; NotifyPropertyChanged(nameof(StockText)); }
        }

        private bool _IsOutOfStock;
        public bool IsOutOfStock
        {
            get => _IsOutOfStock;
            set { if (_IsOutOfStock == value) return; _IsOutOfStock = value; NotifyPropertyChanged(nameof(IsOutOfStock)); }
        }

        private string _ProductImageName;
        public string ProductImageName
        {
            get { return _ProductImageName; }
            set
            {
                if (_ProductImageName == value) return;
                _ProductImageName = value;
                NotifyPropertyChanged(nameof(ProductImageName));
            }
        }

        private int _ProductFontSize = 16;
        public int ProductFontSize
        {
            get => _ProductFontSize;
            set
            {
                if (_ProductFontSize == value) return;
                _ProductFontSize = value;
                NotifyPropertyChanged("ProductFontSize");
            }
        }

        private Brimera.Objects.UIConfig.EUIFontAttributes _ProductFontAttributes;

        public Brimera.Objects.UIConfig.EUIFontAttributes ProductFontAttributes
        {
            get => _ProductFontAttributes;
            set
            {
                if (_ProductFontAttributes == value) return;
                _ProductFontAttributes = value;
                NotifyPropertyChanged("ProductFontAttributes");
            }
        }

        private int _PriceFontSize = 16;
        public int PriceFontSize
        {
            get => _PriceFontSize;
            set
            {
                if (_PriceFontSize == value) return;
                _PriceFontSize = value;
                NotifyPropertyChanged("PriceFontSize");
            }
        }

        private Brimera.Objects.UIConfig.EUIFontAttributes _PriceFontAttributes;
        public Brimera.Objects.UIConfig.EUIFontAttributes PriceFontAttributes
        {
            get => _PriceFontAttributes;
            set
            {
                if (_PriceFontAttributes == value) return;
                _PriceFontAttributes = value;
                NotifyPropertyChanged("PriceFontAttributes");
            }
        }

        private string _Margin = "4";
        public string Margin
        {
            get => _Margin;
            set
            {
                if (_Margin == value) return;
                _Margin = value;
                NotifyPropertyChanged("Margin");
            }
        }

        private int _ImageHeight = 90;
        public int ImageHeight
        {
            get => _ImageHeight;
            set
            {
                if (_ImageHeight == value) return;
                _ImageHeight = value;
                NotifyPropertyChanged("ImageHeight");
            }
        }
        private int _HeightWithLabelAndImage = 200;
        public int HeightWithLabelAndImage
        {
            get => _HeightWithLabelAndImage;
            set
            {
                if (_HeightWithLabelAndImage == value) return;
                _HeightWithLabelAndImage = value;
                NotifyPropertyChanged("HeightWithLabelAndImage");
            }
        }

        private string _BorderColor = Microsoft.Maui.Graphics.Colors.Transparent.ToString();
        public string BorderColor
        {
            get => _BorderColor;
            set
            {
                if (_BorderColor == value) return;
                _BorderColor = value;
                NotifyPropertyChanged("BorderColor");
                // BorderColorValue parses _BorderColor, so it is re-announced together with the
                // string.
                NotifyPropertyChanged(nameof(BorderColorValue));
            }
        }

        private string _UnavailableMessage = string.Empty;
        public string UnavailableMessage
        {
            get => _UnavailableMessage;
            set
            {
                if (_UnavailableMessage == value) return;
                _UnavailableMessage = value;
                NotifyPropertyChanged("UnavailableMessage");
            }
        }

        private int _BorderWidth;
        public int BorderWidth
        {
            get { return _BorderWidth; }
            set
            {
                if (_BorderWidth == value) return;
                _BorderWidth = value;
                NotifyPropertyChanged(nameof(BorderWidth));
            }
        }

        private string _BorderCornerRadius = "10";
        public string BorderCornerRadius
        {
            get { return _BorderCornerRadius; }
            set
            {
                if (_BorderCornerRadius == value) return;
                _BorderCornerRadius = value;
                NotifyPropertyChanged(nameof(BorderCornerRadius));
            }
        }

        /// <summary>
        /// This is the tile's row-major position on the page. With ProductColumns 3, Row 2 and
        /// Column 1 it gives 3 × 2 + 1 = 7. It is recomputed on every read from the page model's
        /// current column count, and the read throws if ProductPageModel is null.
        /// </summary>
        public int Index => ProductPageModel.ProductColumns * Row + Column;

        private decimal? _UnitPrice;
        public decimal? UnitPrice
        {
            get => _UnitPrice;
            set
            {
                // Lifted comparison on decimal?: null equals null, while null against a number
                // counts as a change, so clearing or setting the price notifies once.
                if (_UnitPrice == value)
                    return;

                _UnitPrice = value;
                NotifyPropertyChanged(nameof(UnitPrice));
            }
        }
        private string _UnitPriceString = string.Empty;
        public string UnitPriceString
        {
            get => _UnitPriceString;
            set
            {
                if (_UnitPriceString == value) return;
                _UnitPriceString = value;
                NotifyPropertyChanged(nameof(UnitPriceString));
            }
        }

        public ICommand TouchItemCommand { get; private set; }

        public ICommand ShowInfoProductCommand { get; private set; }

        // Colors parsed from string
        public Microsoft.Maui.Graphics.Color BackColorValue => ParseColor(_BackColor, Microsoft.Maui.Graphics.Colors.Transparent);
        public Microsoft.Maui.Graphics.Color BorderColorValue => ParseColor(_BorderColor, Microsoft.Maui.Graphics.Colors.Transparent);
        /// <summary>
        /// Text falls back to black, matching the _TextColor default, while the background and
        /// border fall back to transparent.
        /// </summary>
        public Microsoft.Maui.Graphics.Color TextColorValue => ParseColor(_TextColor, Microsoft.Maui.Graphics.Colors.Black);

        /// <summary>
        /// Turns a color string into a MAUI Color through the shared converter. A null or empty
        /// string returns the given fallback. Text the converter rejects also returns the fallback
        /// instead of an exception, so one badly configured color string yields a default color
        /// rather than an error.
        /// </summary>
        private static Microsoft.Maui.Graphics.Color ParseColor(string colorString, Microsoft.Maui.Graphics.Color fallback)
        {
            if (string.IsNullOrEmpty(colorString))
                return fallback;
            try
            {
                // Uses invariant-culture conversion. The result is cast to Color, and a failing
                // cast is caught by the same handler.
                return (Microsoft.Maui.Graphics.Color)S_ColorConverter.ConvertFromInvariantString(colorString);
            }
            catch
            {
                return fallback;
            }
        }
        /// <summary>
        /// These config objects are plain auto-properties that start null, and assigning them
        /// raises no NotifyPropertyChanged call.
        /// </summary>
        public UIImageConfig ImageConfig { get; set; }
        public UITextConfig TextConfig { get; set; }
        public UITextConfig PriceTextConfig { get; set; }
        public UITextConfig UnavailableTextConfig { get; set; }
        public UIBorderConfig UnavailableBorderConfig { get; set; }
        #endregion
    }
}
