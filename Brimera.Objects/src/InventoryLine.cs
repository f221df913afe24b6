/*
 * Describes one product line as a serializable data contract: product and tax identifiers, product
 * labels, prices, tax, quantities, unit and comment. Display attributes give each member a
 * user-facing label. Field-backed setters call NotifyPropertyChanged only on a real change. The
 * Qty and UnitCostPriceTaxExcluding setters also notify SubTotalTaxExcluding, which is computed
 * from them. The two SubTotal properties carry no DataMember, so they are recomputed on each read
 * and not serialized.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{
    [DataContract]
    public class InventoryLine : BaseObject
    {
        #region Fields
        private string _Name;
        private string _Code;
        private string _BarCode;
        private string _ProductCategoryName;
        private string _ProductSubCategoryName;
        private decimal _StandardUnitSellPrice;
        private decimal _UnitCostPriceTaxExcluding;
        private double _TaxRate;
        private string _TaxCode;
        /// <summary>
        /// Qty is a double and may be fractional, such as 1.5, while OriginalQty below is an int
        /// and holds only whole numbers.
        /// </summary>
        private double _Qty;
        private int _OriginalQty;
        private string _UnitCode;
        private string _Comment;
        #endregion
        #region Constructors
        public InventoryLine()
        {
        }
        #endregion
        #region Properties
        [Display(Name = "Id produit")]
        [DataMember]
        public Guid ProductId { get; set; }
        /// <summary>
        /// These ids are nullable and may be left unset, unlike ProductId.
        /// </summary>
        [DataMember]
        public Guid? TaxId { get; set; }
        [DataMember]
        public Guid? ProductConfigurationId { get; set; }
        [DataMember]
        public Guid? SalesOrderId { get; set; }
        [DataMember]
        public Guid? SalesOrderDetailId { get; set; }
        [Display(Name = "Nom produit")]
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; NotifyPropertyChanged("Name"); } }
        }
        [Display(Name = "Code produit")]
        [DataMember]
        public string Code
        {
            get { return _Code; }
            set { if (_Code != value) { _Code = value; NotifyPropertyChanged("Code"); } }
        }
        [Display(Name = "Code barre")]
        [DataMember]
        public string BarCode
        {
            get { return _BarCode; }
            set { if (_BarCode != value) { _BarCode = value; NotifyPropertyChanged("BarCode"); } }
        }
        [Display(Name = "Catégorie")]
        [DataMember]
        public string ProductCategoryName
        {
            get { return _ProductCategoryName; }
            set { if (_ProductCategoryName != value) { _ProductCategoryName = value; NotifyPropertyChanged("ProductCategoryName"); } }
        }
        [Display(Name = "Sous-Catégorie")]
        [DataMember]
        public string ProductSubCategoryName
        {
            get { return _ProductSubCategoryName; }
            set { if (_ProductSubCategoryName != value) { _ProductSubCategoryName = value; NotifyPropertyChanged("ProductSubCategoryName"); } }
        }
        [Display(Name = "Prix de vente TTC")]
        [DataMember]
        public decimal StandardUnitSellPrice
        {
            get { return _StandardUnitSellPrice; }
            set { if (_StandardUnitSellPrice != value) { _StandardUnitSellPrice = value; NotifyPropertyChanged("StandardUnitSellPrice"); } }
        }
        [Display(Name = "Prix d'achat")]
        [DataMember]
        public decimal UnitCostPriceTaxExcluding
        {
            get { return _UnitCostPriceTaxExcluding; }
            // Also notifies SubTotalTaxExcluding, because that value is computed from this price.
            // Without this call, listeners of SubTotalTaxExcluding would not learn of the change.
            set { if (_UnitCostPriceTaxExcluding != value) { _UnitCostPriceTaxExcluding = value; NotifyPropertyChanged("UnitCostPriceTaxExcluding"); NotifyPropertyChanged("SubTotalTaxExcluding"); } }
        }
        [Display(Name = "Taux de TVA")]
        [DataMember]
        public double TaxRate
        {
            get { return _TaxRate; }
            // Stored as given; neither subtotal below uses it.
            set { if (_TaxRate != value) { _TaxRate = value; NotifyPropertyChanged("TaxRate"); } }
        }
        [Display(Name = "Code TVA")]
        [DataMember]
        public string TaxCode
        {
            get { return _TaxCode; }
            set { if (_TaxCode != value) { _TaxCode = value; NotifyPropertyChanged("TaxCode"); } }
        }
        [Display(Name = "Quantité")]
        [DataMember]
        public double Qty
        {
            get { return _Qty; }
            // Notifies SubTotalTaxExcluding as well, since that product depends on Qty.
            set { if (_Qty != value) { _Qty = value; NotifyPropertyChanged("Qty"); NotifyPropertyChanged("SubTotalTaxExcluding"); } }
        }
        [Display(Name = "Quantité originale")]
        [DataMember]
        public int OriginalQty
        {
            get { return _OriginalQty; }
            set { if (_OriginalQty != value) { _OriginalQty = value; NotifyPropertyChanged("OriginalQty"); } }
        }
        [Display(Name = "Unité")]
        [DataMember]
        public string UnitCode
        {
            get { return _UnitCode; }
            set { if (_UnitCode != value) { _UnitCode = value; NotifyPropertyChanged("UnitCode"); } }
        }
        [Display(Name = "Commentaire")]
        [DataMember]
        public string Comment
        {
            get { return _Comment; }
            set { if (_Comment != value) { _Comment = value; NotifyPropertyChanged("Comment"); } }
        }
        [Display(Name = "Total prix achat HT")]
        public decimal SubTotalTaxExcluding
        {
            // Cost times quantity, recomputed on each read: 2.50 at Qty 3 gives 7.50. The
            // double-to-decimal cast rounds Qty to decimal precision. It throws OverflowException
            // for NaN, infinity, or values beyond the decimal range.
            get { return UnitCostPriceTaxExcluding * (decimal)Qty; }
        }
        [Display(Name = "Total prix vente TTC")]
        public decimal SubTotalTaxIncluding
        {
            // The same computation using the tax-including sell price: 4.00 at Qty 1.5 gives 6.00.
            // The same cast rules apply.
            get { return StandardUnitSellPrice * (decimal)Qty; }
        }
        #endregion
    }
}
