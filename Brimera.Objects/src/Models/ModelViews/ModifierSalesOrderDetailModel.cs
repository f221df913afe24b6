/*
 * Bindable order line for one chosen modifier, holding its price, quantity, discount and stock
 * figures. Stored values sit in backing fields whose setters notify only on a real change. Each
 * setter also announces every computed property that depends on its value, so TotalPrice,
 * RemainingQty, StockLevel and IsActive refresh in the view without setters of their own. AddInfo,
 * OutOfStockAction and the id are plain properties and raise nothing when they are assigned, so
 * changing AddInfo does not announce TotalPrice.
 */
namespace Brimera.Objects.Models.ModelViews;

public class ModifierSalesOrderDetailModel : BaseObject
{
    private Product _Product;
    private string _Name;
    private decimal _UnitPrice;
    private decimal _DiscountValue;
    private double _Qty;
    private decimal? _PendingOrdersQty;
    private decimal? _QtyInStock;
    private string _TopLeft;

    public Guid? ModifierSalesOrderDetailId { get; set; }

    public Product Product
    {
        get
        {
            return _Product;
        }
        set
        {
            if (_Product != value)
            {
                _Product = value;

                NotifyPropertyChanged(nameof(Product));
                // IsActive reads Product, so it is announced together with Product.
                NotifyPropertyChanged(nameof(IsActive));
            }
        }
    }

    public AddSalesOrderDetailInfo AddInfo { get; set; }

    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            if (_Name != value)
            {
                _Name = value;

                NotifyPropertyChanged(nameof(Name));
            }
        }
    }

    public decimal UnitPrice
    {
        get
        {
            return _UnitPrice;
        }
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

    public decimal DiscountValue
    {
        get
        {
            return _DiscountValue;
        }
        set
        {
            if (_DiscountValue != value)
            {
                _DiscountValue = value;

                NotifyPropertyChanged(nameof(DiscountValue));
                NotifyPropertyChanged(nameof(TotalPrice));
            }
        }
    }

    public decimal TotalPrice
    {
        get
        {
            // A free line costs 0 whatever its quantity or discount. Otherwise DiscountValue is
            // added to, not subtracted from, the subtotal that LineSubTotal returns.
            if (AddInfo is not null && AddInfo.IsFree == true)
            {
                return 0;
            }

            return SalesOrderDetailRules.LineSubTotal(Qty, UnitPrice) + DiscountValue;
        }
    }

    public double Qty
    {
        get
        {
            return _Qty;
        }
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

    public decimal? PendingOrdersQty
    {
        get
        {
            return _PendingOrdersQty;
        }
        set
        {
            if (_PendingOrdersQty != value)
            {
                _PendingOrdersQty = value;

                NotifyPropertyChanged(nameof(PendingOrdersQty));
                NotifyPropertyChanged(nameof(RemainingQty));
                // RemainingQty and StockLevel are both derived from this value, so they are
                // announced as well.
                NotifyPropertyChanged(nameof(StockLevel));
            }
        }
    }

    public decimal? QtyInStock
    {
        get
        {
            return _QtyInStock;
        }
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

    public decimal? RemainingQty
    {
        get
        {
            // Unknown stock means there is no remaining quantity at all, which is not the same as
            // zero.
            if (QtyInStock is null)
            {
                return null;
            }

            // With no pending orders the whole stock counts. For example, stock 5 with pending 2
            // gives 3, and stock 2 with pending 2 gives 0.
            var qty = PendingOrdersQty is null ? QtyInStock.Value : QtyInStock.Value - PendingOrdersQty.Value;

            return qty;
        }
    }

    public string TopLeft
    {
        get
        {
            return _TopLeft;
        }
        set
        {
            if (_TopLeft != value)
            {
                _TopLeft = value;

                NotifyPropertyChanged(nameof(TopLeft));
            }
        }
    }

    public EStockLevel StockLevel
    {
        get
        {
            if (RemainingQty is not null)
            {
                // Only a strictly positive remainder counts as Normal: 3 gives Normal, while 0, or
                // a negative value such as 1 in stock with 3 pending, gives OutOfStock.
                return RemainingQty.Value > 0 ? EStockLevel.Normal : EStockLevel.OutOfStock;
            }
            else
            {
                // Returned whenever QtyInStock is null.
                return EStockLevel.Null;
            }
        }
    }

    public int? OutOfStockAction { get; set; }
    /// <summary>
    /// True only when a Product is set and its IsActive is exactly true.
    /// </summary>
    public bool IsActive => Product is not null && Product.IsActive == true;
}
