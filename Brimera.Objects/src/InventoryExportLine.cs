using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{

	[DataContract]
    public class InventoryExportLine : BaseObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryExportLine"/> class.
        /// </summary>
		public InventoryExportLine()
        {
		}
        
        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        /// <value>
        /// The product id.
        /// </value>
		[Display(Name="Id produit")]
		[DataMember]
		public Guid ProductId
        {
            get;
            set;
		}
        
        /// <summary>
        /// Gets or sets the tax id.
        /// </summary>
        /// <value>
        /// The tax id.
        /// </value>
		[DataMember]
		public Guid? TaxId
        {
            get;
            set;
		}
        
        /// <summary>
        /// Gets or sets the product configuration id.
        /// </summary>
        /// <value>
        /// The product configuration id.
        /// </value>
		[DataMember]
		public Guid? ProductConfigurationId
        {
            get;
            set;
		}
        
        /// <summary>
        /// Gets or sets the sales order id.
        /// </summary>
        /// <value>
        /// The sales order id.
        /// </value>
		[DataMember]
		public Guid? SalesOrderId
        {
            get;
            set;
		}
        
        /// <summary>
        /// Gets or sets the sales order detail id.
        /// </summary>
        /// <value>
        /// The sales order detail id.
        /// </value>
		[DataMember]
		public Guid? SalesOrderDetailId
        {
            get;
            set;
		}
        
        private String _Name;
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
		[Display(Name="Nom produit")]
		[DataMember]
		public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (this._Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        
        private String _Code;
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
		[Display(Name="Code produit")]
		[DataMember]
		public String Code
        {
            get
            {
                return _Code;
            }
            set
            {
                if (this._Code != value)
                {
                    _Code = value;
                    NotifyPropertyChanged("Code");
                }
            }
        }
        
        private String _BarCode;
        /// <summary>
        /// Gets or sets the bar code.
        /// </summary>
        /// <value>
        /// The bar code.
        /// </value>
		[Display(Name="Code barre")]
		[DataMember]
		public String BarCode
        {
            get
            {
                return _BarCode;
            }
            set
            {
                if (this._BarCode != value)
                {
                    _BarCode = value;
                    NotifyPropertyChanged("BarCode");
                }
            }
        }
        
        private String _ProductCategoryName;
        /// <summary>
        /// Gets or sets the name of the product category.
        /// </summary>
        /// <value>
        /// The name of the product category.
        /// </value>
		[Display(Name="Catégorie")]
		[DataMember]
		public String ProductCategoryName
        {
            get
            {
                return _ProductCategoryName;
            }
            set
            {
                if (this._ProductCategoryName != value)
                {
                    _ProductCategoryName = value;
                    NotifyPropertyChanged("ProductCategoryName");
                }
            }
        }
        
        private String _ProductSubCategoryName;
        /// <summary>
        /// Gets or sets the name of the product sub category.
        /// </summary>
        /// <value>
        /// The name of the product sub category.
        /// </value>
		[Display(Name="Sous-Catégorie")]
		[DataMember]
		public String ProductSubCategoryName
        {
            get
            {
                return _ProductSubCategoryName;
            }
            set
            {
                if (this._ProductSubCategoryName != value)
                {
                    _ProductSubCategoryName = value;
                    NotifyPropertyChanged("ProductSubCategoryName");
                }
            }
        }
        
        private decimal _StandardUnitSellPrice;
        /// <summary>
        /// Gets or sets the standard unit sell price.
        /// </summary>
        /// <value>
        /// The standard unit sell price.
        /// </value>
		[Display(Name="Prix de vente TTC")]
		[DataMember]
		public decimal StandardUnitSellPrice
        {
            get
            {
                return _StandardUnitSellPrice;
            }
            set
            {
                if (this._StandardUnitSellPrice != value)
                {
                    _StandardUnitSellPrice = value;
                    NotifyPropertyChanged("StandardUnitSellPrice");
                }
            }
        }
        
        private decimal _UnitCostPriceTaxExcluding;
        /// <summary>
        /// Gets or sets the unit cost price tax excluding.
        /// </summary>
        /// <value>
        /// The unit cost price tax excluding.
        /// </value>
		[Display(Name="Prix d'achat")]
		[DataMember]
		public decimal UnitCostPriceTaxExcluding
        {
            get
            {
                return _UnitCostPriceTaxExcluding;
            }
            set
            {
                if (this._UnitCostPriceTaxExcluding != value)
                {
                    _UnitCostPriceTaxExcluding = value;
                    NotifyPropertyChanged("UnitCostPriceTaxExcluding");
                    NotifyPropertyChanged("SubTotalTaxExcluding");
                }
            }
        }
        
        private double _TaxRate;
        /// <summary>
        /// Gets or sets the tax rate.
        /// </summary>
        /// <value>
        /// The tax rate.
        /// </value>
		[Display(Name="Taux de TVA")]
		[DataMember]
		public double TaxRate
        {
            get
            {
                return _TaxRate;
            }
            set
            {
                if (this._TaxRate != value)
                {
                    _TaxRate = value;
                    NotifyPropertyChanged("TaxRate");
                }
            }
        }
        
        private String _TaxCode;
        /// <summary>
        /// Gets or sets the tax code.
        /// </summary>
        /// <value>
        /// The tax code.
        /// </value>
		[Display(Name="Code TVA")]
		[DataMember]
		public String TaxCode
        {
            get
            {
                return _TaxCode;
            }
            set
            {
                if (this._TaxCode != value)
                {
                    _TaxCode = value;
                    NotifyPropertyChanged("TaxCode");
                }
            }
        }
        
        private Double _Qty;
        /// <summary>
        /// Gets or sets the qty.
        /// </summary>
        /// <value>
        /// The qty.
        /// </value>
		[Display(Name="Quantité")]
		[DataMember]
		public Double Qty
        {
            get
            {
                return _Qty;
            }
            set
            {
                if (this._Qty != value)
                {
                    _Qty = value;
                    NotifyPropertyChanged("Qty");
                    NotifyPropertyChanged("SubTotalTaxExcluding");
                }
            }
        }
        
        private Int32 _OriginalQty;
        /// <summary>
        /// Gets or sets the original qty.
        /// </summary>
        /// <value>
        /// The original qty.
        /// </value>
		[Display(Name="Quantité originale")]
		[DataMember]
		public Int32 OriginalQty
        {
            get
            {
                return _OriginalQty;
            }
            set
            {
                if (this._OriginalQty != value)
                {
                    _OriginalQty = value;
                    NotifyPropertyChanged("OriginalQty");
                }
            }
        }
        
        /// <summary>
        /// Gets the diff.
        /// </summary>
        /// <value>
        /// The diff.
        /// </value>
		[Display(Name="Ecart")]
		public Int32 Diff
        {
            get
            {
                return (Int32)Qty - OriginalQty;
            }
        }
        
        /// <summary>
        /// Gets the all tax included sale diff.
        /// </summary>
        /// <value>
        /// The all tax included sale diff.
        /// </value>
		[Display(Name="Valeur CA TTC Ecart")]
		public decimal AllTaxIncludedSaleDiff
        {
            get
            {
                return ((Int32)Qty - OriginalQty) * StandardUnitSellPrice;
            }
        }
        
        /// <summary>
        /// Gets the tax excluding cost diff.
        /// </summary>
        /// <value>
        /// The tax excluding cost diff.
        /// </value>
		[Display(Name="Valeur achat HT Ecart")]
		public decimal TaxExcludingCostDiff
        {
            get
            {
                return ((Int32)Qty - OriginalQty) * UnitCostPriceTaxExcluding;
            }
        }
        
        private String _UnitCode;
        /// <summary>
        /// Gets or sets the unit code.
        /// </summary>
        /// <value>
        /// The unit code.
        /// </value>
		[Display(Name="Unité")]
		[DataMember]
		public String UnitCode
        {
            get
            {
                return _UnitCode;
            }
            set
            {
                if (this._UnitCode != value)
                {
                    _UnitCode = value;
                    NotifyPropertyChanged("UnitCode");
                }
            }
        }
        
        private String _Comment;
        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
		[Display(Name="Commentaire")]
		[DataMember]
		public String Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                if (this._Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }
        
        /// <summary>
        /// Gets the sub total tax excluding.
        /// </summary>
        /// <value>
        /// The sub total tax excluding.
        /// </value>
		[Display(Name="Total prix achat HT")]
		public decimal SubTotalTaxExcluding
        {
            get
            {
                return UnitCostPriceTaxExcluding * (decimal)Qty;
            }
        }
        
        /// <summary>
        /// Gets the sub total tax including.
        /// </summary>
        /// <value>
        /// The sub total tax including.
        /// </value>
		[Display(Name="Total prix vente TTC")]
		public decimal SubTotalTaxIncluding
        {
            get
            {
                return StandardUnitSellPrice * (decimal)Qty;
            }
        }
        
        private DateTime _ClosedDate;
        /// <summary>
        /// Gets or sets the closed date.
        /// </summary>
        /// <value>
        /// The closed date.
        /// </value>
		[Display(Name="Date")]
		[DataMember]
		public DateTime ClosedDate
        {
            get
            {
                return _ClosedDate;
            }
            set
            {
                if (this._ClosedDate != value)
                {
                    _ClosedDate = value;
                    NotifyPropertyChanged("ClosedDate");
                }
            }
        }
        
        private String _InventoryName;
        /// <summary>
        /// Gets or sets the name of the inventory.
        /// </summary>
        /// <value>
        /// The name of the inventory.
        /// </value>
		[Display(Name="Inventaire")]
		[DataMember]
		public String InventoryName
        {
            get
            {
                return _InventoryName;
            }
            set
            {
                if (this._InventoryName != value)
                {
                    _InventoryName = value;
                    NotifyPropertyChanged("InventoryName");
                }
            }
        }
        
        private String _InventoryFormName;
        /// <summary>
        /// Gets or sets the name of the inventory form.
        /// </summary>
        /// <value>
        /// The name of the inventory form.
        /// </value>
		[Display(Name="Feuille")]
		[DataMember]
		public String InventoryFormName
        {
            get
            {
                return _InventoryFormName;
            }
            set
            {
                if (this._InventoryFormName != value)
                {
                    _InventoryFormName = value;
                    NotifyPropertyChanged("InventoryFormName");
                }
            }
        }
        
        private String _InventoryFormCategory;
        /// <summary>
        /// Gets or sets the inventory form category.
        /// </summary>
        /// <value>
        /// The inventory form category.
        /// </value>
		[Display(Name="Catégorie de feuille")]
		[DataMember]
		public String InventoryFormCategory
        {
            get
            {
                return _InventoryFormCategory;
            }
            set
            {
                if (this._InventoryFormCategory != value)
                {
                    _InventoryFormCategory = value;
                    NotifyPropertyChanged("InventoryFormCategory");
                }
            }
        }
    }
}
