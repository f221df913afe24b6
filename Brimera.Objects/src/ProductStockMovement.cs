/*
 * Records one stock movement of a product: a decimal quantity, optional unit cost and sell prices,
 * descriptive text, supplier and variant names, dates and creator details, and optional links to a
 * configuration and to sales order records. Most fields follow the notifying setter pattern, while
 * the ids, the sales-order flag and xModifiedDate are plain auto-properties. Two read-only totals
 * multiply a unit price by Qty on every read. They have no DataMember, so DataContract
 * serialization never writes them, and they are recomputed from the stored fields.
 */
#nullable enable

using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductStockMovement : BaseObject
    {
        /// <summary>
        /// Qty is decimal, so fractional quantities multiply exactly. Nothing here limits its sign.
        /// </summary>
        private Decimal _Qty;
        /// <summary>
        /// A null unit price makes the matching total below null as well.
        /// </summary>
        private Decimal? _UnitCostPriceTaxExcluding;
        private Decimal? _StandardUnitSellPrice;
        private String? _Reason;
        private String? _Comment;
        private String? _Type;
        private Guid? _SupplierId;
        private String? _SupplierName;
        private String? _ProductSizeName;
        private String? _ProductColorName;
        private DateTime? _LimitSellDate;
        private DateTime _CreateDate;
        private String? _CreatePosMachineName;
        private String? _CreateUserLogin;

        public ProductStockMovement()
        {
        }
        public static readonly String FilePrefix = "STMV";
        [DataMember]
        public Guid ProductStockMovementId { get; set; }
        [DataMember]
        public Guid ProductId { get; set; }
        [DataMember]
        public Guid? ProductConfigurationId { get; set; }
        /// <summary>
        /// Plain flag; nothing in this class ties it to whether SalesOrderDetailId is set.
        /// </summary>
        [DataMember]
        public bool IsSalesOrderDetail { get; set; }
        [DataMember]
        public Guid? SalesOrderDetailId { get; set; }
        [DataMember]
        public Guid? SalesOrderId { get; set; }
        /// <summary>
        /// Only "Qty" is passed to NotifyPropertyChanged here; the totals that depend on it are
        /// computed fresh when read.
        /// </summary>
        [DataMember]
        public Decimal Qty
        {
            get { return _Qty; }
            set
            {
                if (_Qty != value)
                {
                    _Qty = value;
                    NotifyPropertyChanged("Qty");
                }
            }
        }
        [DataMember]
        public Decimal? UnitCostPriceTaxExcluding
        {
            get { return _UnitCostPriceTaxExcluding; }
            set
            {
                if (_UnitCostPriceTaxExcluding != value)
                {
                    _UnitCostPriceTaxExcluding = value;
                    NotifyPropertyChanged("UnitCostPriceTaxExcluding");
                }
            }
        }
        [DataMember]
        public Decimal? StandardUnitSellPrice
        {
            get { return _StandardUnitSellPrice; }
            set
            {
                if (_StandardUnitSellPrice != value)
                {
                    _StandardUnitSellPrice = value;
                    NotifyPropertyChanged("StandardUnitSellPrice");
                }
            }
        }
        /// <summary>
        /// Unit cost 2.50 with Qty 4 gives 10.00, and with Qty -2 gives -5.00. A null unit cost
        /// gives null whatever Qty is. Decimal multiplication throws OverflowException if the
        /// product exceeds the decimal range.
        /// </summary>
        public decimal? TotalCostPriceTaxExcluding
        {
            get
            {
                if (_UnitCostPriceTaxExcluding == null)
                    return null;

                // This is lifted multiplication on decimal?, and the check above guarantees a
                // non-null result here.
                return _UnitCostPriceTaxExcluding * Qty;
            }
        }
        /// <summary>
        /// Same rule for the sell price: 3.20 at Qty 5 gives 16.00, and null stays null.
        /// </summary>
        public decimal? TotalSellPrice
        {
            get
            {
                if (_StandardUnitSellPrice == null)
                    return null;

                return _StandardUnitSellPrice.Value * Qty;
            }
        }
        [DataMember]
        public String? Reason
        {
            get { return _Reason; }
            set
            {
                if (_Reason != value)
                {
                    _Reason = value;
                    NotifyPropertyChanged("Reason");
                }
            }
        }
        [DataMember]
        public String? Comment
        {
            get { return _Comment; }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }
        [DataMember]
        public String? Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }
        [DataMember]
        public Guid? SupplierId
        {
            get { return _SupplierId; }
            set
            {
                if (_SupplierId != value)
                {
                    _SupplierId = value;
                    NotifyPropertyChanged("SupplierId");
                }
            }
        }
        [DataMember]
        public String? SupplierName
        {
            get { return _SupplierName; }
            set
            {
                if (_SupplierName != value)
                {
                    _SupplierName = value;
                    NotifyPropertyChanged("SupplierName");
                }
            }
        }
        [DataMember]
        public String? ProductSizeName
        {
            get { return _ProductSizeName; }
            set
            {
                if (_ProductSizeName != value)
                {
                    _ProductSizeName = value;
                    NotifyPropertyChanged("ProductSizeName");
                }
            }
        }
        [DataMember]
        public String? ProductColorName
        {
            get { return _ProductColorName; }
            set
            {
                if (_ProductColorName != value)
                {
                    _ProductColorName = value;
                    NotifyPropertyChanged("ProductColorName");
                }
            }
        }
        [DataMember]
        public DateTime? LimitSellDate
        {
            get { return _LimitSellDate; }
            set
            {
                if (_LimitSellDate != value)
                {
                    _LimitSellDate = value;
                    NotifyPropertyChanged("LimitSellDate");
                }
            }
        }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue. DateTime equality compares
        /// ticks and ignores Kind, so changing only the Kind raises no notification.
        /// </summary>
        [DataMember]
        public DateTime CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    _CreateDate = value;
                    NotifyPropertyChanged("CreateDate");
                }
            }
        }
        [DataMember]
        public String? CreatePosMachineName
        {
            get { return _CreatePosMachineName; }
            set
            {
                if (_CreatePosMachineName != value)
                {
                    _CreatePosMachineName = value;
                    NotifyPropertyChanged("CreatePosMachineName");
                }
            }
        }
        [DataMember]
        public String? CreateUserLogin
        {
            get { return _CreateUserLogin; }
            set
            {
                if (_CreateUserLogin != value)
                {
                    _CreateUserLogin = value;
                    NotifyPropertyChanged("CreateUserLogin");
                }
            }
        }
        /// <summary>
        /// Unlike the fields above, xModifiedDate raises no notification when set.
        /// </summary>
        [DataMember]
        public DateTime xModifiedDate { get; set; }
    }
}
