/*
 * Bindable state for one product that can be chosen inside a modifier group. It holds the product,
 * display name, unit price, per-unit quantity and discount, along with stock figures and display
 * styling. Each setter stores the value and raises change notifications only when the value
 * differs. It also notifies the computed properties that depend on it, so bound totals, stock
 * state and badges refresh together. AddInfo, when set, links the item to the saved sub-line it
 * was restored from.
 */
using System;
using Brimera.Objects;
using Brimera.ApplicationObjects;
using System.Windows.Input;
using Brimera.Objects.Pos;

namespace SelvoLio.ViewModels;


/// <summary>
/// This class is the presentation model of a element of a modifier of a product 
/// </summary>
public class PosModifierSalesOrderDetailModel : BaseObject
{
    private Product _Product;
    private ICommand? _AddToCartCommand;
    private decimal _UnitPrice;
    private decimal _DiscountValue;
    private double _Qty;
    /// <summary>
    /// Together with _QtyInStock, this is null when unknown. RemainingQty and StockLevel handle
    /// each null case differently.
    /// </summary>
    private decimal? _PendingOrdersQty;
    private decimal? _QtyInStock;
    private string _Name = string.Empty;

    private string? _TopLeft;

    #region Style
    private string? _BackgroundColor;
    private string? _TextColor;
    private string? _BorderColor;
    private double? _BorderWidth;
    private string? _CornerRadius;
    private double _ItemHeightRequest;
    private string? _Margin;
    private double _FontSize;
    /// <summary>
    /// The product and price font sizes and the image height start with these values until a style
    /// is applied.
    /// </summary>
    private double _ProductFontSize = 14;
    private Brimera.Objects.UIConfig.EUIFontAttributes _ProductFontAttributes;
    private double _PriceFontSize = 12;
    private Brimera.Objects.UIConfig.EUIFontAttributes _PriceFontAttributes;
    private string _PriceTextColor;
    private int _ImageHeight = 100;
    private bool _IsSelected;
    private bool _IsLast;

    private string? _SelectedBackgroundColor;
    private bool _IsCheckbox;
    private bool _IsCounter;
    /// <summary>
    /// The checkbox background is "Transparent" until a colour is assigned.
    /// </summary>
    private string? _CheckboxBackgroundColor = "Transparent";
    private ICommand? _MinusQtyCommand;
    private ICommand? _PlusQtyCommand;

    #endregion


    private Brimera.Objects.Pos.PosAppearanceConfig _PosAppearanceConfig;

    /// <summary>
    /// The id of a generated ModifierSalesOrderDetail
    /// </summary>
    public Guid? ModifierSalesOrderDetailId { get; set; }

    /// <summary>
    /// The constructor writes the fields directly, so no change notifications are raised during
    /// construction.
    /// </summary>
    public PosModifierSalesOrderDetailModel(Brimera.Objects.Product product, string name)
    {
        _Product = product;
        _Name = name;
    }

    /// <summary>
    /// IsActive is derived from Product, so a new product also refreshes bindings on IsActive.
    /// </summary>
    public Product Product
    {
        get => _Product;
        set
        {
            if (_Product != value)
            {
                _Product = value;
                NotifyPropertyChanged(nameof(Product));
                NotifyPropertyChanged(nameof(IsActive));
            }
        }
    }
    /// <summary>
    /// AddInfo is a plain property and raises no notification. Its IsFree flag feeds TotalPrice, so
    /// replacing it does not refresh a displayed total by itself.
    /// </summary>
    public AddSalesOrderDetailInfo? AddInfo { get; set; }

    public string Name
    {
        get => _Name;
        set
        {
            if (_Name != value)
            {
                _Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }
    }
    /// <summary>
    /// This setter returns early on an unchanged value, which has the same effect as the guard used
    /// by the other setters.
    /// </summary>
    public ICommand? AddToCartCommand
    {
        get => _AddToCartCommand;
        set
        {
            if (_AddToCartCommand == value)
                return;
            _AddToCartCommand = value;
            NotifyPropertyChanged(nameof(AddToCartCommand));
        }
    }

    /// <summary>
    /// TotalPrice depends on the unit price, so it is notified as well.
    /// </summary>
    public decimal UnitPrice
    {
        get => _UnitPrice;
        set
        {
            if (_UnitPrice != value)
            {
                _UnitPrice = value;
                NotifyPropertyChanged(nameof(UnitPrice));
                NotifyPropertyChanged(nameof(TotalPrice));
            }
        }
    }

    /// <summary>
    /// A change to the discount affects the total, the badge visibility and the signed text, so all
    /// four are notified.
    /// </summary>
    public decimal DiscountValue
    {
        get => _DiscountValue;
        set
        {
            if (_DiscountValue != value)
            {
                _DiscountValue = value;
                NotifyPropertyChanged(nameof(DiscountValue));
                NotifyPropertyChanged(nameof(TotalPrice));
                NotifyPropertyChanged(nameof(HasDiscountValue));
                NotifyPropertyChanged(nameof(DiscountValueSurchargeText));
            }
        }
    }

    public bool HasDiscountValue => DiscountValue != decimal.Zero;

    /// <summary>
    /// A positive value is shown as a surcharge with a leading plus sign. A negative value is
    /// formatted as-is, with an empty-string fallback if the formatter returns null. Zero gives an
    /// empty string.
    /// </summary>
    public string? DiscountValueSurchargeText
    {
        get
        {
            if (DiscountValue > decimal.Zero)
                return "+" + SystemConfig.FormatAmount(DiscountValue);
            else if (DiscountValue < decimal.Zero)
                return SystemConfig.FormatAmount(DiscountValue) ?? "";
            else
                return string.Empty;
        }
    }

    /// <summary>
    /// Qty is a double while prices are decimal. PosModifierHelper holds it per parent unit and
    /// rounds it to whole numbers.
    /// </summary>
    public double Qty
    {
        get => _Qty;
        set
        {
            if (_Qty != value)
            {
                _Qty = value;
                NotifyPropertyChanged(nameof(Qty));
                NotifyPropertyChanged(nameof(TotalPrice));
            }
        }
    }
    /// <summary>
    /// A choice marked free in AddInfo always totals 0, whatever its quantity or price. Otherwise
    /// DiscountValue is added to the line subtotal, so a negative discount lowers the total and a
    /// positive one raises it.
    /// </summary>
    public decimal TotalPrice
    {
        get
        {
            if (AddInfo != null && AddInfo.IsFree == true)
            {
                return 0;
            }
            else
            {
                return Brimera.Objects.SalesOrderDetailRules.LineSubTotal(Qty, UnitPrice) + DiscountValue;
            }
        }
    }
    /// <summary>
    /// Remaining quantity and stock level are computed from this value, so both are notified.
    /// </summary>
    public decimal? PendingOrdersQty
    {
        get => _PendingOrdersQty;
        set
        {
            if (_PendingOrdersQty != value)
            {
                _PendingOrdersQty = value;
                NotifyPropertyChanged(nameof(PendingOrdersQty));
                NotifyPropertyChanged(nameof(RemainingQty));
                NotifyPropertyChanged(nameof(StockLevel));
            }
        }
    }
    /// <summary>
    /// This is notified the same way as PendingOrdersQty, because both feed RemainingQty.
    /// </summary>
    public decimal? QtyInStock
    {
        get => _QtyInStock;
        set
        {
            if (_QtyInStock != value)
            {
                _QtyInStock = value;
                NotifyPropertyChanged(nameof(QtyInStock));
                NotifyPropertyChanged(nameof(RemainingQty));
                NotifyPropertyChanged(nameof(StockLevel));
            }
        }
    }
    /// <summary>
    /// The difference is used only when both figures are known. Without pending orders it falls
    /// back to the stock figure, and without stock it is null. Example: 10 in stock and 4 pending
    /// gives 6.
    /// </summary>
    public decimal? RemainingQty => QtyInStock.HasValue && PendingOrdersQty.HasValue ? QtyInStock.Value - PendingOrdersQty.Value : QtyInStock;

    public string? TopLeft
    {
        get => _TopLeft;
        set
        {
            if (_TopLeft != value)
            {
                _TopLeft = value;
                NotifyPropertyChanged(nameof(TopLeft));
            }
        }
    }
    
    /// <summary>
    /// Unknown stock gives Unmanaged. Zero or less gives Critical. Example: 5 in stock and 5
    /// pending gives 0, so Critical.
    /// </summary>
    public EStockLevel StockLevel => RemainingQty is null ? EStockLevel.Unmanaged : RemainingQty.Value <= 0 ? EStockLevel.Critical : EStockLevel.Normal;
    
    public int? OutOfStockAction { get; set; }
    /// <summary>
    /// A product whose IsActive is null counts as inactive.
    /// </summary>
    public bool IsActive => Product is not null && Product.IsActive == true;


    #region Style

    /// <summary>
    /// The style properties below follow the same change-guarded pattern and notify only their own
    /// name.
    /// </summary>
    public string? BackgroundColor
    {
        get => _BackgroundColor;
        set
        {
            if (_BackgroundColor != value)
            {
                _BackgroundColor = value;
                NotifyPropertyChanged(nameof(BackgroundColor));
            }
        }
    }

    public string? TextColor
    {
        get => _TextColor;
        set
        {
            if (_TextColor != value)
            {
                _TextColor = value;
                NotifyPropertyChanged(nameof(TextColor));
            }
        }
    }

    public string? BorderColor
    {
        get => _BorderColor;
        set
        {
            if (_BorderColor != value)
            {
                _BorderColor = value;
                NotifyPropertyChanged(nameof(BorderColor));
            }
        }
    }

    public double? BorderWidth
    {
        get => _BorderWidth;
        set
        {
            if (_BorderWidth != value)
            {
                _BorderWidth = value;
                NotifyPropertyChanged(nameof(BorderWidth));
            }
        }
    }

    public string? CornerRadius
    {
        get => _CornerRadius;
        set
        {
            if (_CornerRadius != value)
            {
                _CornerRadius = value;
                NotifyPropertyChanged(nameof(CornerRadius));
            }
        }
    }

    public double ItemHeightRequest
    {
        get => _ItemHeightRequest;
        set
        {
            if (_ItemHeightRequest != value)
            {
                _ItemHeightRequest = value;
                NotifyPropertyChanged(nameof(ItemHeightRequest));
            }
        }
    }


    public string? Margin
    {
        get => _Margin;
        set
        {
            if (_Margin != value)
            {
                _Margin = value;
                NotifyPropertyChanged(nameof(Margin));
            }
        }
    }


    public double FontSize
    {
        get => _FontSize;
        set
        {
            if (_FontSize != value)
            {
                _FontSize = value;
                NotifyPropertyChanged(nameof(FontSize));
            }
        }
    }

    public double ProductFontSize
    {
        get => _ProductFontSize;
        set
        {
            if (_ProductFontSize != value)
            {
                _ProductFontSize = value;
                NotifyPropertyChanged(nameof(ProductFontSize));
            }
        }
    }

    public Brimera.Objects.UIConfig.EUIFontAttributes ProductFontAttributes
    {
        get => _ProductFontAttributes;
        set
        {
            if (_ProductFontAttributes != value)
            {
                _ProductFontAttributes = value;
                NotifyPropertyChanged(nameof(ProductFontAttributes));
            }
        }
    }

    public double PriceFontSize
    {
        get => _PriceFontSize;
        set
        {
            if (_PriceFontSize != value)
            {
                _PriceFontSize = value;
                NotifyPropertyChanged(nameof(PriceFontSize));
            }
        }
    }

    public Brimera.Objects.UIConfig.EUIFontAttributes PriceFontAttributes
    {
        get => _PriceFontAttributes;
        set
        {
            if (_PriceFontAttributes != value)
            {
                _PriceFontAttributes = value;
                NotifyPropertyChanged(nameof(PriceFontAttributes));
            }
        }
    }

    public string? PriceTextColor
    {
        get => _PriceTextColor;
        set
        {
            if (_PriceTextColor != value)
            {
                _PriceTextColor = value;
                NotifyPropertyChanged(nameof(PriceTextColor));
            }
        }
    }

    public int ImageHeight
    {
        get => _ImageHeight;
        set
        {
            if (_ImageHeight != value)
            {
                _ImageHeight = value;
                NotifyPropertyChanged(nameof(ImageHeight));
            }
        }
    }


    /// <summary>
    /// Specify if the modifier is selected or not selected
    /// </summary>
    public bool IsSelected
    {
        get => _IsSelected;
        set
        {
            if (_IsSelected != value)
            {
                _IsSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
                // ShowSimpleBadge depends on selection, so its binding refreshes here.
                NotifyPropertyChanged(nameof(ShowSimpleBadge));
            }
        }
    }

    /// <summary>
    /// Specify if the modifier is the last one of product cell
    /// </summary>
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


    /// <summary>
    /// Get or set the color of the background where the modifier has been selected
    /// </summary>
    public string? SelectedBackgroundColor
    {
        get => _SelectedBackgroundColor;
        set
        {
            if (_SelectedBackgroundColor != value)
            {
                _SelectedBackgroundColor = value;
                NotifyPropertyChanged(nameof(SelectedBackgroundColor));
            }
        }
    }


    /// <summary>
    /// Get or set if the is modifier is checkbox typed
    /// </summary>
    public bool IsCheckbox
    {
        get => _IsCheckbox;
        set
        {
            if (_IsCheckbox != value)
            {
                _IsCheckbox = value;
                NotifyPropertyChanged(nameof(IsCheckbox));
            }
        }
    }

    /// <summary>
    /// Get or set the color of the checkbox background
    /// </summary>
    public string? CheckboxBackgroundColor
    {
        get => _CheckboxBackgroundColor;
        set
        {
            if (_CheckboxBackgroundColor != value)
            {
                _CheckboxBackgroundColor = value;
                NotifyPropertyChanged(nameof(CheckboxBackgroundColor));
            }
        }
    }


    /// <summary>
    /// Get or set if the modifier is counter typed
    /// </summary>
    public bool IsCounter
    {
        get => _IsCounter;
        set
        {
            if (_IsCounter != value)
            {
                _IsCounter = value;
                NotifyPropertyChanged(nameof(IsCounter));
                // ShowSimpleBadge also depends on the counter mode.
                NotifyPropertyChanged(nameof(ShowSimpleBadge));
            }
        }
    }

    /// <summary>
    /// Get or set the command to decrease the quantity
    /// </summary>
    public ICommand? MinusQtyCommand
    {
        get => _MinusQtyCommand;
        set
        {
            if (_MinusQtyCommand != value)
            {
                _MinusQtyCommand = value;
                NotifyPropertyChanged(nameof(MinusQtyCommand));
            }
        }
    }

    /// <summary>
    /// Get or set the command to increase the quantity
    /// </summary>
    public ICommand? PlusQtyCommand
    {
        get => _PlusQtyCommand;
        set
        {
            if (_PlusQtyCommand != value)
            {
                _PlusQtyCommand = value;
                NotifyPropertyChanged(nameof(PlusQtyCommand));
            }
        }
    }

    /// <summary>
    /// True only for a selected item that is not in counter mode.
    /// </summary>
    public bool ShowSimpleBadge => IsSelected && IsCounter == false;

    #endregion

    /// <summary>
    /// PosAppearanceConfig is not set by the constructor, so it stays unset until assigned here.
    /// </summary>
    public Brimera.Objects.Pos.PosAppearanceConfig PosAppearanceConfig
    {
        get => _PosAppearanceConfig;
        set
        {
            if (_PosAppearanceConfig != value)
            {
                _PosAppearanceConfig = value;
                NotifyPropertyChanged(nameof(PosAppearanceConfig));
            }
        }
    }
    
}
