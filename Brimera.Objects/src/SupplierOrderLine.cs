/*
 * Models a supplier order line that carries product, stock, tax and pricing data, plus a result
 * wrapper that returns a batch of such lines. Most properties store into a private backing field
 * and call NotifyPropertyChanged, inherited from BaseObject, only when the new value differs;
 * assigning the same value again raises nothing. UnitCostPrice and SubTotalTaxExcluding are
 * computed on every read from UnitCostPriceTaxExcluding, TaxRate and Qty. Their notifications come
 * from the setters of UnitCostPriceTaxExcluding and Qty. They lack DataMember, so a data-contract
 * serializer leaves them out and receivers recompute them.
 */
using System;

namespace Brimera.Objects
{
    /// <summary>
    /// DataContract makes serialization opt-in: only members marked DataMember are written, and
    /// NotifyPropertyChanged comes from BaseObject.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class SupplierOrderLine : BaseObject
    {
        public SupplierOrderLine()
        {
        }

        #region Extended Attributes
        /// <summary>
        /// Optional links held as nullable Guids, where null means no link. These are
        /// auto-properties, so setting them raises no change notification.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public Guid? TaxId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public Guid? ProductConfigurationId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public Guid? SalesOrderId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public Guid? SalesOrderDetailId { get; set; }
        #endregion

        #region Extended, Statics
        /// <summary>
        /// This backing-field pattern repeats below. The getter returns the field and the setter
        /// writes it, then notifies using the property name as a string literal, so renaming a
        /// property means updating that literal too.
        /// </summary>
        private string _SupplierName;
        [System.Runtime.Serialization.DataMember()]
        public string SupplierName
        {
            get
            {
                return this._SupplierName;
            }
            set
            {
                // Strings compare by value with !=, so assigning an equal string held in a
                // different instance does not notify.
                if (_SupplierName != value)
                {
                    _SupplierName = value;
                    this.NotifyPropertyChanged("SupplierName");
                }
            }
        }

        /// <summary>
        /// ProductId is non-nullable, unlike the Guid links above, and as an auto-property it
        /// raises no change notification.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public Guid ProductId { get; set; }

        private string _Name;
        [System.Runtime.Serialization.DataMember()]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        private string _Code;
        [System.Runtime.Serialization.DataMember()]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if (_Code != value)
                {
                    _Code = value;
                    this.NotifyPropertyChanged("Code");
                }
            }
        }

        private string _BarCode;
        [System.Runtime.Serialization.DataMember()]
        public string BarCode
        {
            get
            {
                return this._BarCode;
            }
            set
            {
                if (_BarCode != value)
                {
                    _BarCode = value;
                    this.NotifyPropertyChanged("BarCode");
                }
            }
        }

        private string _BrandName;
        [System.Runtime.Serialization.DataMember()]
        public string BrandName
        {
            get
            {
                return this._BrandName;
            }
            set
            {
                if (_BrandName != value)
                {
                    _BrandName = value;
                    this.NotifyPropertyChanged("BrandName");
                }
            }
        }

        private string _ProductCategoryName;
        [System.Runtime.Serialization.DataMember()]
        public string ProductCategoryName
        {
            get
            {
                return this._ProductCategoryName;
            }
            set
            {
                if (_ProductCategoryName != value)
                {
                    _ProductCategoryName = value;
                    this.NotifyPropertyChanged("ProductCategoryName");
                }
            }
        }

        private string _ProductSubCategoryName;
        [System.Runtime.Serialization.DataMember()]
        public string ProductSubCategoryName
        {
            get
            {
                return this._ProductSubCategoryName;
            }
            set
            {
                if (_ProductSubCategoryName != value)
                {
                    _ProductSubCategoryName = value;
                    this.NotifyPropertyChanged("ProductSubCategoryName");
                }
            }
        }
        
        private bool _IsConfigurable;
        [System.Runtime.Serialization.DataMember()]
        public bool IsConfigurable
        {
            get
            {
                return this._IsConfigurable;
            }
            set
            {
                if (_IsConfigurable != value)
                {
                    _IsConfigurable = value;
                    this.NotifyPropertyChanged("IsConfigurable");
                }
            }
        }

        private bool _IsActive;
        [System.Runtime.Serialization.DataMember()]
        public bool IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    this.NotifyPropertyChanged("IsActive");
                }
            }
        }
        
        /// <summary>
        /// A plain decimal that plays no part in the computed cost properties below.
        /// </summary>
        private decimal _StandardUnitSellPrice;
        [System.Runtime.Serialization.DataMember()]
        public decimal StandardUnitSellPrice
        {
            get
            {
                return this._StandardUnitSellPrice;
            }
            set
            {
                if (_StandardUnitSellPrice != value)
                {
                    _StandardUnitSellPrice = value;
                    this.NotifyPropertyChanged("StandardUnitSellPrice");
                }
            }
        }

        /// <summary>
        /// Source value for both computed properties; while it is null, both of them return null.
        /// </summary>
        private decimal? _UnitCostPriceTaxExcluding;
        [System.Runtime.Serialization.DataMember()]
        public decimal? UnitCostPriceTaxExcluding
        {
            get
            {
                return this._UnitCostPriceTaxExcluding;
            }
            set
            {
                if (_UnitCostPriceTaxExcluding != value)
                {
                    // After storing, the setter also notifies the two computed properties, since
                    // each one reads this field. A bound view that heard only
                    // UnitCostPriceTaxExcluding would keep showing stale costs.
                    _UnitCostPriceTaxExcluding = value;
                    this.NotifyPropertyChanged("UnitCostPriceTaxExcluding");
                    this.NotifyPropertyChanged("SubTotalTaxExcluding");
                    this.NotifyPropertyChanged("UnitCostPrice");
                }
            }
        }

        /// <summary>
        /// Tax-inclusive unit cost, recomputed on each read: the tax-excluding cost plus that cost
        /// times TaxRate, so TaxRate acts as a fraction.
        /// </summary>
        public decimal? UnitCostPrice
        {
            get
            {
                if (UnitCostPriceTaxExcluding != null)
                {
                    // Example: a tax-excluding cost of 10.00 and a TaxRate of 0.2 give 10.00 +
                    // 10.00 * 0.2 = 12.00. Convert.ToDecimal turns the double rate into a decimal
                    // first and throws OverflowException if TaxRate is NaN or infinite.
                    return UnitCostPriceTaxExcluding + ((UnitCostPriceTaxExcluding * Convert.ToDecimal(TaxRate)));
                }
                return null;
            }
        }

        /// <summary>
        /// Stored as a double while prices are decimals, which is why the computed properties
        /// convert it. Its setter notifies only TaxRate itself.
        /// </summary>
        private double _TaxRate;
        [System.Runtime.Serialization.DataMember()]
        public double TaxRate
        {
            get
            {
                return this._TaxRate;
            }
            set
            {
                if (_TaxRate != value)
                {
                    _TaxRate = value;
                    this.NotifyPropertyChanged("TaxRate");
                }
            }
        }

        private string _TaxCode;
        [System.Runtime.Serialization.DataMember()]
        public string TaxCode
        {
            get
            {
                return this._TaxCode;
            }
            set
            {
                if (_TaxCode != value)
                {
                    _TaxCode = value;
                    this.NotifyPropertyChanged("TaxCode");
                }
            }
        }

        /// <summary>
        /// Lifted comparison of nullable decimals: null against null counts as equal, and null
        /// against a number counts as different.
        /// </summary>
        private decimal? _QtyInStock;
        [System.Runtime.Serialization.DataMember()]
        public decimal? QtyInStock
        {
            get
            {
                return this._QtyInStock;
            }
            set
            {
                if (_QtyInStock != value)
                {
                    _QtyInStock = value;
                    this.NotifyPropertyChanged("QtyInStock");
                }
            }
        }

        /// <summary>
        /// The stock-level, season, unit and capacity values are auto-properties and raise no
        /// change notification when set.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public decimal? LowLevel { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public decimal? MaxLevel { get; set; }
        
        [System.Runtime.Serialization.DataMember()]
        public int? LowLevelAction { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string SeasonName { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string SeasonYear { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string UnitCode { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string Capacity { get; set; }

        /// <summary>
        /// A double, so fractional quantities are allowed. A change also notifies
        /// SubTotalTaxExcluding, which multiplies by it.
        /// </summary>
        private double _Qty;
        [System.Runtime.Serialization.DataMember()]
        public double Qty
        {
            get
            {
                return this._Qty;
            }
            set
            {
                if (_Qty != value)
                {
                    _Qty = value;
                    this.NotifyPropertyChanged("Qty");
                    this.NotifyPropertyChanged("SubTotalTaxExcluding");
                }
            }
        }

        /// <summary>
        /// A nullable int kept separate from Qty; nothing in this class reads it.
        /// </summary>
        private int? _OriginalQty;
        [System.Runtime.Serialization.DataMember()]
        public int? OriginalQty
        {
            get
            {
                return this._OriginalQty;
            }
            set
            {
                if (_OriginalQty != value)
                {
                    _OriginalQty = value;
                    this.NotifyPropertyChanged("OriginalQty");
                }
            }
        }

        private string _SupplierCode;
        [System.Runtime.Serialization.DataMember()]
        public string SupplierCode
        {
            get
            {
                return this._SupplierCode;
            }
            set
            {
                if (_SupplierCode != value)
                {
                    _SupplierCode = value;
                    this.NotifyPropertyChanged("SupplierCode");
                }
            }
        }

        private string _Comment;
        [System.Runtime.Serialization.DataMember()]
        public string Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    this.NotifyPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// Tax-excluding line total, recomputed on each read. It is null when the unit cost is
        /// null, whatever Qty holds.
        /// </summary>
        public decimal? SubTotalTaxExcluding
        {
            get
            {
                if (UnitCostPriceTaxExcluding != null)
                {
                    // Example: a unit cost of 12.50 and a Qty of 4 give 12.50 * 4 = 50.00. Qty
                    // goes through Convert.ToDecimal, which throws OverflowException for NaN,
                    // infinities or values beyond the decimal range.
                    return UnitCostPriceTaxExcluding.Value * Convert.ToDecimal(Qty);
                }
                return null;
            }
        }

        /// <summary>
        /// Marked DataMember like the other stored fields, so the selection state travels with the
        /// line when it is serialized.
        /// </summary>
        private bool _IsSelected;
        [System.Runtime.Serialization.DataMember()]
        public bool IsSelected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Wraps a batch of lines with a ResultCode and a ResultMessage. The class gives no meaning to
    /// the code values, and the array stays null until something sets it.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class SupplierOrderLineGetResult : BaseObject
    {
        public SupplierOrderLineGetResult()
        {
        }

        #region Extended Attributes
        [System.Runtime.Serialization.DataMember()]
        public SupplierOrderLine[] SupplierOrderLines { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public int ResultCode { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string ResultMessage { get; set; }
        #endregion
    }
}
