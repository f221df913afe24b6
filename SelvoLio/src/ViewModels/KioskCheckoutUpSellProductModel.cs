/*
 * Holds the data and display settings for one up-sell product cell, which bindings read through
 * its properties. The constructor fixes the product, price type, name, both price forms and the
 * add-to-cart command, and every other setting starts from a field default. Each setter returns
 * early when the new value equals the stored one and calls NotifyPropertyChanged only on a real
 * change. ComputedHeight is derived from ProductImageName and the two height settings, and Index
 * is derived from the cell's grid position and ProductPageModel's column count.
 */
using Brimera.Objects;
using System.Windows.Input;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Lightweight data object for a single up-sell product cell.
    /// </summary>
    public class KioskCheckoutUpSellProductModel : BaseObject
    {
        #region Members...

        /// <summary>
        /// Kept as a plain int and passed through unchanged. Nothing in this class reads its value.
        /// </summary>
        int _PriceType;
        ProductItem _ProductItem;
        Product _Product;
        /// <summary>
        /// Colours, margins and corner radii are kept as strings rather than colour or thickness
        /// objects. For example, BackColor starts as the name "Silver" and ProductInfoLogoColor
        /// starts as the text form of Colors.Transparent.
        /// </summary>
        string _AddButtonText = string.Empty;
        string _AddButtonBackColor = string.Empty;
        string _AddButtonTextColor = string.Empty;
        int _AddButtonFontSize = 18;
        int _AddButtonHeight = 50;
        string _AddButtonCornerRadius = "10";
        int _AddButtonBorderWidth;
        ICommand _AddToCartCommand;
        /// <summary>
        /// Has no setter and is not assigned in the constructor. Index reads ProductColumns from
        /// it.
        /// </summary>
        KioskProductPageModel _ProductPageModel;
        string _Name = string.Empty;
        string _BackColor = "Silver";
        string _TextColor = "Black";
        string _ProductInfoLogoColor = Colors.Transparent.ToString();
        int _Row;
        int _Column;
        bool _IsUnavailable;
        /// <summary>
        /// Starts as null, so ComputedHeight starts at the label-only height until an image name is
        /// set.
        /// </summary>
        string _ProductImageName;
        /// <summary>
        /// Both config objects are created here, so they are non-null unless a caller assigns null
        /// later.
        /// </summary>
        Brimera.Objects.UIConfig.UITextConfig _ProductItemTextConfig = new Brimera.Objects.UIConfig.UITextConfig();
        Brimera.Objects.UIConfig.UIImageConfig _ProductItemImageConfig = new Brimera.Objects.UIConfig.UIImageConfig();
        int _ProductFontSize = 16;
        /// <summary>
        /// With no initializer, both font-attribute fields start at the enum's zero value.
        /// </summary>
        Brimera.Objects.UIConfig.EUIFontAttributes _ProductFontAttributes;
        int _PriceFontSize = 16;
        Brimera.Objects.UIConfig.EUIFontAttributes _PriceFontAttributes;
        string _Margin = "4";
        int _ImageHeight = 90;
        /// <summary>
        /// These are the two candidate cell heights that ComputedHeight picks between, with
        /// defaults of 120 and 200.
        /// </summary>
        int _HeightWithLabelOnly = 120;
        int _HeightWithLabelAndImage = 200;
        string _BorderColor = Colors.Transparent.ToString();
        int _BorderWidth;
        string _BorderCornerRadius = "10";
        /// <summary>
        /// The numeric price and its display text are stored side by side. Neither is derived from
        /// the other, so a caller that changes one must update the other to keep them matching.
        /// </summary>
        decimal? _UnitPrice;
        string _UnitPriceString = string.Empty;
        #endregion

        /// <summary>
        /// Stores the arguments as given, without checking or converting them. Command, price and
        /// naming settings come only from here unless a caller later uses the setters.
        /// </summary>
        public KioskCheckoutUpSellProductModel(ProductItem productItem, Product product, int priceType, string name, decimal? unitPrice, string unitPriceString, ICommand addToCartCommand)
        {
            _ProductItem = productItem;
            _Product = product;
            _PriceType = priceType;
            _Name = name;
            _UnitPrice = unitPrice;
            _UnitPriceString = unitPriceString;
            _AddToCartCommand = addToCartCommand;
        }

        #region Properties...

        public int PriceType { get { return _PriceType; } set { if (_PriceType == value) { return; } _PriceType = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// ProductItem has no == overload, so this is a reference comparison. A different instance
        /// with equal content still replaces the value and raises the change notification.
        /// </summary>
        public ProductItem ProductItem { get { return _ProductItem; } set { if (_ProductItem == value) { return; } _ProductItem = value; NotifyPropertyChanged(); } }
        public Product Product { get { return _Product; } set { if (_Product == value) { return; } _Product = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// String equality compares characters, so assigning equal text in a new string instance
        /// raises no notification.
        /// </summary>
        public string AddButtonText { get { return _AddButtonText; } set { if (_AddButtonText == value) { return; } _AddButtonText = value; NotifyPropertyChanged(); } }
        public string AddButtonBackColor { get { return _AddButtonBackColor; } set { if (_AddButtonBackColor == value) { return; } _AddButtonBackColor = value; NotifyPropertyChanged(); } }
        public string AddButtonTextColor { get { return _AddButtonTextColor; } set { if (_AddButtonTextColor == value) { return; } _AddButtonTextColor = value; NotifyPropertyChanged(); } }
        public int AddButtonFontSize { get { return _AddButtonFontSize; } set { if (_AddButtonFontSize == value) { return; } _AddButtonFontSize = value; NotifyPropertyChanged(); } }
        public int AddButtonHeight { get { return _AddButtonHeight; } set { if (_AddButtonHeight == value) { return; } _AddButtonHeight = value; NotifyPropertyChanged(); } }
        public string AddButtonCornerRadius { get { return _AddButtonCornerRadius; } set { if (_AddButtonCornerRadius == value) { return; } _AddButtonCornerRadius = value; NotifyPropertyChanged(); } }
        public int AddButtonBorderWidth { get { return _AddButtonBorderWidth; } set { if (_AddButtonBorderWidth == value) { return; } _AddButtonBorderWidth = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// The command is stored and exposed only. Whatever runs when the add button is pressed
        /// depends on the ICommand the caller supplied.
        /// </summary>
        public ICommand AddToCartCommand { get { return _AddToCartCommand; } set { if (_AddToCartCommand == value) { return; } _AddToCartCommand = value; NotifyPropertyChanged(); } }
        public KioskProductPageModel ProductPageModel { get { return _ProductPageModel; } }
        public string Name { get { return _Name; } set { if (_Name == value) { return; } _Name = value; NotifyPropertyChanged(); } }
        public string BackColor { get { return _BackColor; } set { if (_BackColor == value) { return; } _BackColor = value; NotifyPropertyChanged(); } }
        public string TextColor { get { return _TextColor; } set { if (_TextColor == value) { return; } _TextColor = value; NotifyPropertyChanged(); } }
        public int Row { get { return _Row; } set { if (_Row == value) { return; } _Row = value; NotifyPropertyChanged(); } }
        public int Column { get { return _Column; } set { if (_Column == value) { return; } _Column = value; NotifyPropertyChanged(); } }
        public bool IsUnavailable { get { return _IsUnavailable; } set { if (_IsUnavailable == value) { return; } _IsUnavailable = value; NotifyPropertyChanged(); } }
        public string ProductInfoLogoColor { get { return _ProductInfoLogoColor; } set { if (_ProductInfoLogoColor == value) { return; } _ProductInfoLogoColor = value; NotifyPropertyChanged(); } }
        public string ProductImageName { get { return _ProductImageName; } set { if (_ProductImageName == value) { return; } _ProductImageName = value; NotifyPropertyChanged(); } }
        public Brimera.Objects.UIConfig.UITextConfig ProductItemTextConfig { get { return _ProductItemTextConfig; } set { if (_ProductItemTextConfig == value) { return; } _ProductItemTextConfig = value; NotifyPropertyChanged(); } }
        public Brimera.Objects.UIConfig.UIImageConfig ProductItemImageConfig { get { return _ProductItemImageConfig; } set { if (_ProductItemImageConfig == value) { return; } _ProductItemImageConfig = value; NotifyPropertyChanged(); } }
        public int ProductFontSize { get { return _ProductFontSize; } set { if (_ProductFontSize == value) { return; } _ProductFontSize = value; NotifyPropertyChanged(); } }
        public Brimera.Objects.UIConfig.EUIFontAttributes ProductFontAttributes { get { return _ProductFontAttributes; } set { if (_ProductFontAttributes == value) { return; } _ProductFontAttributes = value; NotifyPropertyChanged(); } }
        public int PriceFontSize { get { return _PriceFontSize; } set { if (_PriceFontSize == value) { return; } _PriceFontSize = value; NotifyPropertyChanged(); } }
        public Brimera.Objects.UIConfig.EUIFontAttributes PriceFontAttributes { get { return _PriceFontAttributes; } set { if (_PriceFontAttributes == value) { return; } _PriceFontAttributes = value; NotifyPropertyChanged(); } }
        public string Margin { get { return _Margin; } set { if (_Margin == value) { return; } _Margin = value; NotifyPropertyChanged(); } }
        public int ImageHeight { get { return _ImageHeight; } set { if (_ImageHeight == value) { return; } _ImageHeight = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Also notifies ComputedHeight, because that property is read-only and would not otherwise
        /// report that its result changed.
        /// </summary>
        public int HeightWithLabelOnly { get { return _HeightWithLabelOnly; } set { if (_HeightWithLabelOnly == value) { return; } _HeightWithLabelOnly = value; NotifyPropertyChanged(); NotifyPropertyChanged(nameof(ComputedHeight)); } }
        public int HeightWithLabelAndImage { get { return _HeightWithLabelAndImage; } set { if (_HeightWithLabelAndImage == value) { return; } _HeightWithLabelAndImage = value; NotifyPropertyChanged(); NotifyPropertyChanged(nameof(ComputedHeight)); } }
        /// <summary>
        /// Uses string.IsNullOrEmpty, so a null name and "" both select the label-only height. With
        /// the defaults, no image name gives 120 and "cake.png" gives 200.
        /// </summary>
        public int ComputedHeight { get { return string.IsNullOrEmpty(ProductImageName) ? HeightWithLabelOnly : HeightWithLabelAndImage; } }
        public string BorderColor { get { return _BorderColor; } set { if (_BorderColor == value) { return; } _BorderColor = value; NotifyPropertyChanged(); } }
        public int BorderWidth { get { return _BorderWidth; } set { if (_BorderWidth == value) { return; } _BorderWidth = value; NotifyPropertyChanged(); } }
        public string BorderCornerRadius { get { return _BorderCornerRadius; } set { if (_BorderCornerRadius == value) { return; } _BorderCornerRadius = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Gives the cell's row-major position in the grid. For example, with ProductColumns 3, Row
        /// 2 and Column 1, the result is 3 * 2 + 1 = 7. No value is stored, so the result follows
        /// Row, Column and the column count each time it is read.
        /// </summary>
        public int Index { get { return ProductPageModel.ProductColumns * Row + Column; } }
        /// <summary>
        /// The comparison on decimal? treats two nulls as equal. Clearing an already-null price
        /// therefore raises no notification, and going from 5.00 to null does raise one.
        /// </summary>
        public decimal? UnitPrice { get { return _UnitPrice; } set { if (_UnitPrice == value) { return; } _UnitPrice = value; NotifyPropertyChanged(); } }
        public string UnitPriceString { get { return _UnitPriceString; } set { if (_UnitPriceString == value) { return; } _UnitPriceString = value; NotifyPropertyChanged(); } }
        #endregion
    }
}
