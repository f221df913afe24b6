/*
 * Holds the bindable display state of one cell in a product page grid owned by a
 * ProductPageHolder, located by Row and Column in the parent's ProductItemHolderMatrix.
 * RefreshProperties takes a ProductItem and fills the cell's colours, name, price text, image and
 * visibility. It looks up the product through ProductService, prices it through the system
 * configuration and can replace its look with a linked ProductPage. An item spanning several cells
 * marks the covered matrix entries as not free, and empty covered cells are hidden.
 * RefreshStockProperties fills the stock text in a separate pass, and a touch sends the holder to
 * WeakReferenceMessenger listeners.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Controls;

namespace SelvoLio.Models;

public partial class ProductItemHolder : ObservableObject
{
    /// <summary>
    /// Shared by every holder as the fallback font size: empty cells use it, as do items whose font
    /// size is below 8 and FontSizeOrDefault when FontSize is not positive.
    /// </summary>
    public static int GlobalFontSize = 16;

    /// <summary>
    /// Services passed in at construction and used only for lookups during RefreshProperties:
    /// product data, pricing and page options, and linked pages.
    /// </summary>
    private readonly ProductService _ProductService;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    private readonly ProductPageService _ProductPageService;
    private readonly ProductItemService _ProductItemService;

    /// <summary>
    /// Grid coordinates inside the parent's matrix, which is indexed [row, column].
    /// </summary>
    private int _Row;
    private int _Column;
    private ProductPageHolder _Parent;
    private string _BackColor;
    private string _ForeColor;
    private string _Name;

    private string _TopRight;
    private string _TopLeft;
    private string _TopCenter;
    private bool _IsBold;
    private string? _BottomLeft;
    private string _ImageSource;
    private string _ImagePath;
    private decimal _UnitPrice;
    private bool _IsVisible;
    private EStockLevel _StockLevel;
    private int _CurrentPriceType;
    /// <summary>
    /// Set to false while an item is shown, to true by Clear, and set from outside by a spanning
    /// neighbour whose area covers this cell.
    /// </summary>
    private bool _IsFree;
    private bool _IsPriceRequired;
    private bool _Inactive;
    private ProductItem _ProductItem;

    public ProductService ProductService { get { return this._ProductService; } }
    public SystemConfigurationStateService SystemConfigurationStateService { get { return this._SystemConfigurationStateService; } }
    public ProductPageService ProductPageService { get { return this._ProductPageService; } }
    public ProductItemService ProductItemService { get { return this._ProductItemService; } }

    /// <summary>
    /// Only the starting value; RefreshProperties always replaces it with GlobalFontSize or the
    /// item's own size.
    /// </summary>
    private double _FontSize = 10;
    private int _RowSpan = 1;
    private int _ColumnSpan = 1;

    public ProductItemHolder(
        ProductService productService,
        SystemConfigurationStateService systemConfigurationStateService,
        ProductPageService productPageService,
        ProductItemService productItemService,
        int row, int column, ProductPageHolder parent)
    {
        // A new holder starts hidden until RefreshProperties or Clear decides its visibility.
        this._Row = row;
        this._Column = column;
        this._IsVisible = false;
        this._Parent = parent;
        this._ForeColor = "Black";
        this._BackColor = "Silver";
        this._Name = "NoName";
        this._ProductService = productService;
        this._SystemConfigurationStateService = systemConfigurationStateService;
        this._ProductPageService = productPageService;
        this._ProductItemService = productItemService;
    }

    public int Index
    {
        get
        {
            // Row-major position, e.g. Row 2, Column 3 with ColLength 5 gives 13; needs Parent to
            // be set.
            return this.Parent.ColLength * this._Row + this._Column;
        }
    }
    public int Row
    {
        get { return this._Row; }
        set { this._Row = value; }
    }

    public int Column
    {
        get { return this._Column; }
        set { this._Column = value; }
    }

    public ProductPageHolder Parent
    {
        get { return this._Parent; }
        set { this._Parent = value; }
    }

    public string BackColor
    {
        get { return this._BackColor; }
        // Every notifying setter returns early on an equal value, so bindings are only notified on
        // a real change.
        set
        {
            if (this._BackColor == value) { return; }
            this._BackColor = value;
            this.OnPropertyChanged("BackColor");
        }
    }

    public string ForeColor
    {
        get { return this._ForeColor; }
        set
        {
            if (this._ForeColor == value) { return; }
            this._ForeColor = value;
            this.OnPropertyChanged("ForeColor");
        }
    }

    public string Name
    {
        get { return this._Name; }
        set
        {
            if (this._Name == value) { return; }
            this._Name = value;
            this.OnPropertyChanged("Name");
        }
    }

    public string TopRight
    {
        get { return this._TopRight; }
        set
        {
            if (this._TopRight == value) { return; }
            this._TopRight = value;
            this.OnPropertyChanged("TopRight");
        }
    }

    public string TopLeft
    {
        get { return this._TopLeft; }
        set
        {
            if (this._TopLeft == value) { return; }
            this._TopLeft = value;
            this.OnPropertyChanged("TopLeft");
        }
    }

    public string TopCenter
    {
        get { return this._TopCenter; }
        set
        {
            if (this._TopCenter == value) { return; }
            this._TopCenter = value;
            this.OnPropertyChanged("TopCenter");
        }
    }

    public bool IsBold
    {
        get { return this._IsBold; }
        set
        {
            if (this._IsBold == value) { return; }
            this._IsBold = value;
            this.OnPropertyChanged("IsBold");
            // FontAttributes is derived from IsBold, so its binding must be told too.
            this.OnPropertyChanged("FontAttributes");
        }
    }

    public FontAttributes FontAttributes
    {
        get { return this.IsBold ? FontAttributes.Bold : FontAttributes.None; }
    }

    public string BottomLeft
    {
        get { return this._BottomLeft; }
        set
        {
            if (this._BottomLeft == value) { return; }
            this._BottomLeft = value;
            this.OnPropertyChanged("BottomLeft");
        }
    }

    public string ImageSource
    {
        get { return this._ImageSource; }
        set
        {
            if (this._ImageSource == value) { return; }
            this._ImageSource = value;
            this.OnPropertyChanged("ImageSource");
        }
    }

    public string ImagePath
    {
        get { return this._ImagePath; }
        set
        {
            if (this._ImagePath == value) { return; }
            this._ImagePath = value;
            this.OnPropertyChanged("ImagePath");
        }
    }

    public decimal UnitPrice
    {
        get { return this._UnitPrice; }
        set
        {
            if (this._UnitPrice == value) { return; }
            this._UnitPrice = value;
            this.OnPropertyChanged("UnitPrice");
        }
    }

    public bool IsVisible
    {
        get { return this._IsVisible; }
        set
        {
            if (this._IsVisible == value) { return; }
            this._IsVisible = value;
            this.OnPropertyChanged("IsVisible");
        }
    }

    public double FontSize
    {
        get { return this._FontSize; }
        set
        {
            if (this._FontSize == value) { return; }
            this._FontSize = value;
            this.OnPropertyChanged("FontSize");
            // FontSizeOrDefault depends on the stored size, so both names are raised.
            this.OnPropertyChanged("FontSizeOrDefault");
        }
    }

    public double FontSizeOrDefault
    {
        get
        {
            // A size of 0 or less falls back to the shared default, e.g. 0 gives 16 while
            // GlobalFontSize is 16.
            return this._FontSize > 0
                ? this._FontSize
                : GlobalFontSize;
        }
    }

    public EStockLevel StockLevel
    {
        get { return this._StockLevel; }
        set
        {
            if (this._StockLevel == value) { return; }
            this._StockLevel = value;
            this.OnPropertyChanged("StockLevel");
            // IsAvailable reads StockLevel, so its binding is refreshed along with it.
            this.OnPropertyChanged("IsAvailable");
        }
    }

    public int RowSpan
    {
        get { return this._RowSpan; }
        set
        {
            if (this._RowSpan == value) { return; }
            this._RowSpan = value;
            this.OnPropertyChanged("RowSpan");
        }
    }

    public int ColumnSpan
    {
        get { return this._ColumnSpan; }
        set
        {
            if (this._ColumnSpan == value) { return; }
            this._ColumnSpan = value;
            this.OnPropertyChanged("ColumnSpan");
        }
    }

    public int CurrentPriceType
    {
        get { return this._CurrentPriceType; }
        set
        {
            if (this._CurrentPriceType == value) { return; }
            this._CurrentPriceType = value;
            this.OnPropertyChanged("CurrentPriceType");
            // Raised as well because IsStandardPriceType is computed from this value.
            this.OnPropertyChanged("IsStandardPriceType");
        }
    }

    public bool IsStandardPriceType
    {
        // Price type 0 is the standard one; any other value, including one taken from the item,
        // makes this false.
        get { return this.CurrentPriceType == 0; }
    }

    public bool IsFree
    {
        get { return this._IsFree; }
        set
        {
            if (this._IsFree == value) { return; }
            this._IsFree = value;
            this.OnPropertyChanged("IsFree");
        }
    }

    public bool IsPriceRequired
    {
        get { return this._IsPriceRequired; }
        set
        {
            if (this._IsPriceRequired == value) { return; }
            this._IsPriceRequired = value;
            this.OnPropertyChanged("IsPriceRequired");
        }

    }

    public bool Inactive
    {
        get { return this._Inactive; }
        set
        {
            if (this._Inactive == value) { return; }
            this._Inactive = value;
            this.OnPropertyChanged("Inactive");
            // Inactive feeds IsAvailable, so that binding is notified too.
            this.OnPropertyChanged("IsAvailable");
        }
    }

    public bool IsAvailable
    {
        // True only for an active item whose stock level is Normal; empty cells get StockLevel
        // Null and so are never available.
        get { return !this.Inactive && this.StockLevel == EStockLevel.Normal; }
    }

    public ProductItem ProductItem
    {
        get { return this._ProductItem; }
        set
        {
            if (this._ProductItem == value) { return; }
            this._ProductItem = value;
            this.OnPropertyChanged("ProductItem");
        }
    }

    internal void Clear(int currentPriceType)
    {
        // IsFree is set to true before the refresh, so the empty-cell branch, which reads IsFree
        // from the matrix at this cell's own position, can make the cell visible again.
        this.ProductItem = null;
        this.IsFree = true;
        this.RefreshProperties(null, currentPriceType);
    }

    public void RefreshProperties(ProductItem productItem, int priceType)
    {
        // The page's price type is applied first and then replaced by the item's own PriceType
        // when that is non-zero, e.g. page type 1 with item type 2 gives 2.
        this.CurrentPriceType = priceType;

        this.ProductItem = productItem;

        if (this.ProductItem is not null
            && this.ProductItem.PriceType != 0)
        {
            this.CurrentPriceType = this.ProductItem.PriceType;
        }

        // Empty cell: reset to a neutral look and a zero price, and stay visible unless a spanning
        // neighbour has marked this position not free. ImagePath is not reset here.
        if (this._ProductItem is null)
        {
            this.BackColor = "LightGray";
            this.ForeColor = "Black";
            this.IsPriceRequired = false;
            this.Name = null;
            this.TopCenter = null;
            this.TopLeft = null;
            this.TopRight = null;
            this.ImageSource = null;
            this.Inactive = false;

            this.UnitPrice = 0;

            // With no parent the cell is always shown; otherwise visibility follows the IsFree
            // flag of the matrix entry at this Row and Column.
            this.IsVisible = (this.Parent is null) || this.Parent.ProductItemHolderMatrix[this.Row, this.Column].IsFree;
            this.ColumnSpan = 1;
            this.RowSpan = 1;
            this.FontSize = GlobalFontSize;
            this.StockLevel = EStockLevel.Null;
        }
        else
        {
            // Spans below 2, including 0 or negative values, become 1, and a font size under 8
            // falls back to GlobalFontSize, e.g. 6 gives 16.
            this.ColumnSpan = this._ProductItem.ColumnSpan > 1 ? this._ProductItem.ColumnSpan : 1;
            this.RowSpan = this._ProductItem.RowSpan > 1 ? this._ProductItem.RowSpan : 1;
            this.FontSize = this._ProductItem.FontSize >= 8 ? this._ProductItem.FontSize : GlobalFontSize;
            if (this.Parent is not null)
            {
                // Bounds are exclusive and clamped to the grid, e.g. Column 3 with ColumnSpan 4 in
                // a 5-column page gives lastColumn 5 and covers columns 3 and 4 only.
                if (this.ColumnSpan > 1 || this.RowSpan > 1)
                {
                    int lastColumn = this.Column + this.ColumnSpan;
                    if (lastColumn > this.Parent.ColLength)
                    {
                        lastColumn = this.Parent.ColLength;
                    }
                    int lastRow = this.Row + this.RowSpan;
                    if (lastRow > this.Parent.RowLength)
                    {
                        lastRow = this.Parent.RowLength;
                    }

                    // The covered area includes this cell's own entry. Covered cells that hold
                    // their own item are marked not free but keep their visibility; only empty
                    // ones are hidden.
                    for (int i = this.Column; i < lastColumn; i++)
                    {
                        for (int j = this.Row; j < lastRow; j++)
                        {
                            this.Parent.ProductItemHolderMatrix[j, i].IsFree = false;
                            if (this.Parent.ProductItemHolderMatrix[j, i].ProductItem is null)
                            {
                                this.Parent.ProductItemHolderMatrix[j, i].IsVisible = false;
                            }
                        }
                    }
                }
            }
            // The cell is shown and taken before the product lookup. If the item has no ProductId,
            // or the product is not found, the texts, colours and price keep the values left by
            // the previous refresh.
            this.IsVisible = true;
            this.IsFree = false;
            if (this._ProductItem.ProductId.HasValue)
            {
                Product product = this.ProductService.GetProduct(this._ProductItem.ProductId.Value);

                if (product is null)
                {
                    return;
                }

                this.BackColor = product.BackColor;
                this.ForeColor = product.ForeColor;
                this.Name = product.Name;
                this.IsPriceRequired = product.IsPriceRequired;

                // Free or configurable products show "." and leave UnitPrice unchanged. Set pages
                // use the set price. Other pages ask the pricing options for CurrentPriceType.
                // Prices are shown with two decimals, e.g. 3.5 gives "3.50".
                if (product.IsActive == true)
                {
                    if (product.IsFree || product.IsConfigurable)
                    {
                        this.TopRight = ".";
                    }
                    else if (this.Parent is not null && this.Parent.ProductPage.IsSetPageType)
                    {
                        this.TopRight = product.SetUnitSellPrice.ToString("0.00");
                        this.UnitPrice = product.SetUnitSellPrice;
                    }
                    else
                    {
                        decimal price = this.SystemConfigurationStateService.GetPricingManagerSystemConfiguration()
                            .PricingOptions
                            .GetPrice(this.CurrentPriceType, product);
                        this.TopRight = price.ToString("0.00");
                        this.UnitPrice = price;
                    }
                }
                else
                {
                    // An inactive product shows this label instead of a price, and its UnitPrice
                    // is not updated.
                    this.TopRight = "INACTIF";
                }

                // The internal code is shown only when the product has one and the page options
                // enable it.
                if (!string.IsNullOrEmpty(product.InternalCode) && this.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.ShowInternalCode)
                {
                    this.TopCenter = product.InternalCode;
                }
                else
                {
                    this.TopCenter = null;
                }

                this.IsBold = this.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.IsBold;

                // The stock text and level are reset here; RefreshStockProperties fills them in a
                // later call.
                this.TopLeft = null;
                this.StockLevel = EStockLevel.Null;
                this.ImageSource = product.ImageSource;
                this.ImagePath = product.ImagePath;
                this.Inactive = product.IsActive != true;

                // An inactive product is hidden only when the options hide inactive products, a
                // parent exists and the parent cannot page down.
                if (this.Inactive
                    && !this.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.ShowInactiveProduct
                    && this.Parent is not null
                    && !this.Parent.CanDownPage)
                {
                    this.IsVisible = false;
                }

                // A link to another page replaces the product's colours, name and image with the
                // page's, and blanks the price and stock text.
                if (this._ProductItem.LinkedProductPageId.HasValue)
                {
                    ProductPage linkedPage = this.ProductPageService.GetProductPage(this._ProductItem.LinkedProductPageId.Value);

                    // A missing linked page resets the cell to the empty-cell state, including
                    // spans of 1. Matrix entries already marked by the span loop above stay not
                    // free.
                    if (linkedPage is null)
                    {
                        this.BackColor = "LightGray";
                        this.ForeColor = "Black";
                        this.IsPriceRequired = false;
                        this.Name = null;
                        this.TopCenter = null;
                        this.TopLeft = null;
                        this.TopRight = null;
                        this.ImageSource = null;
                        this.Inactive = false;

                        this.UnitPrice = 0;

                        this.IsVisible = (this.Parent is null) || this.Parent.ProductItemHolderMatrix[this.Row, this.Column].IsFree;
                        this.ColumnSpan = 1;
                        this.RowSpan = 1;
                        this.FontSize = GlobalFontSize;
                        this.StockLevel = EStockLevel.Null;
                        return;
                    }

                    this.BackColor = linkedPage.BackColor;
                    this.ForeColor = linkedPage.ForeColor;
                    this.Name = linkedPage.Name;
                    this.TopRight = null;
                    this.TopCenter = null;
                    this.TopLeft = null;
                    this.StockLevel = EStockLevel.Null;
                    this.ImageSource = linkedPage.ImageSource;
                }
            }
        }
    }

    internal void RefreshStockProperties()
    {
        if (this._ProductItem is not null)
        {
            // With pending orders the text is "pending/remaining", e.g. 2 and 5 give "2/5";
            // without pending orders it is just the remaining quantity. It is null when either
            // QtyInStock or RemainingQty has no value.
            this.TopLeft = (this._ProductItem.PendingOrdersQty.HasValue && this._ProductItem.PendingOrdersQty != 0)
            ? ((this._ProductItem.QtyInStock.HasValue && this._ProductItem.RemainingQty.HasValue) ? $"{this._ProductItem.PendingOrdersQty:0}/{this._ProductItem.RemainingQty.Value:0}" : null)
            : ((this._ProductItem.QtyInStock.HasValue && this._ProductItem.RemainingQty.HasValue) ? $"{this._ProductItem.RemainingQty.Value:0}" : null);
            this.StockLevel = this._ProductItem.StockLevel;
        }
        else
        {
            // An empty cell carries no stock text and a Null level, which also makes IsAvailable
            // false.
            this.TopLeft = null;
            this.StockLevel = EStockLevel.Null;
        }
    }

    /// <summary>
    /// The RelayCommand attribute generates a ProductItemTouchedCommand for binding. The holder
    /// itself is sent, so any recipient registered for ProductItemHolderMessage on the default
    /// messenger can read its item and position.
    /// </summary>
    [RelayCommand]
    public void ProductItemTouched()
    {
        WeakReferenceMessenger.Default.Send(
            new ProductItemHolderMessage(this));
    }
}

/// <summary>
/// Message type that carries the touched holder as its Value, so recipients can register for it by
/// type.
/// </summary>
public class ProductItemHolderMessage : ValueChangedMessage<ProductItemHolder>
{
    public ProductItemHolderMessage(ProductItemHolder productItemHolder) : base(productItemHolder)
    {
    }
}
