/*
 * Models one serializable sales detail line, and its Display names give a French caption for each
 * column. Most members are plain values, but several are derived lazily. On first read the getter
 * computes the value from other members and stores it in a private field, and a setter overrides
 * it. UnitMargin depends on UnitPriceTaxExcluding, which depends on UnitPrice and TaxRate, so each
 * cache freezes the inputs seen at the moment of its first read. RecomputeTaxes and
 * RecomputeSalesOrderGroup rewrite stored totals and the group from other data after the line is
 * filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesDetailLine
    {
        public SalesDetailLine()
        {
            ;
        }

        [Display(Name = "Date archive")]
        [DataMember]
        public DateTime ArchivedDate { get; set; }
        
        [Display(Name = "Date création")]
        [DataMember] 
        public DateTime CreatedDate { get; set; }
        
        /// <summary>
        /// The only date here with no Display caption.
        /// </summary>
        [DataMember]
        public DateTime? CancelledDate { get; set; }
        
        [Display(Name = "Date clôture")]
        [DataMember] 
        public DateTime ClosedDate { get; set; }

        [Display(Name = "Information Suplémentaire")]
        [DataMember] 
        public string AdditionalInfo { get; set; }

        [Display(Name = "Raison annulation")]
        [DataMember] 
        public string NegativeReason { get; set; }

        [Display(Name = "Caisse propriétaire")]
        [DataMember] 
        public string CreatePosMachineName { get; set; }

        [Display(Name = "Propriétaire")]
        [DataMember] 
        public string CreateUserLogin { get; set; }

        [Display(Name = "Caisse encaisseuse")]
        [DataMember] 
        public string ClosedPosMachineName { get; set; }

        [Display(Name = "Encaisseur")]
        [DataMember] 
        public string ClosedUserLogin { get; set; }

        [DataMember]
        [Display(Name = "Vendeur")]
        public string OrderUserLogin { get; set; }

        [DataMember]
        [Display(Name = "Client")]
        public string CustomerLogin { get; set; }

        [DataMember]
        [Display(Name = "Type opération")]
        public string OperationType { get; set; }
                
        [DataMember]
        [Display(Name = "Type vente")]
        public string SalesTypeName { get; set; }

        [DataMember]
        [Display(Name = "No rapport")]
        public string ReportNumber { get; set; }

        [DataMember]
        [Display(Name = "No ticket")]
        public string ReceiptNumber { get; set; }

        [DataMember]
        [Display(Name = "Table")]
        public string SalesOrderName { get; set; }

        [DataMember]
        [Display(Name = "Emplacement")]
        public string SalesOrderGroup { get; set; }

        [DataMember]
        [Display(Name = "Identifiant ticket")]
        public string SalesOrderId { get; set; }

        [DataMember]
        [Display(Name = "Localisation")]
        public string Localisation { get; set; }

        [DataMember]
        [Display(Name = "Type technique")]
        public int ProductType { get; set; }

        [DataMember]
        [Display(Name = "Famille produit")]
        public string ProductFamily { get; set; }

        [DataMember] [Display(Name = "Catégorie produit")]
        public string ProductCategoryName { get; set; }

        [DataMember] [Display(Name = "Sous-catégorie produit")]
        public string ProductSubCategoryName { get; set; }

        [DataMember]
        [Display(Name = "ID Sous-catégorie produit")]
        public string ProductSubCategoryId { get; set; }

        [DataMember]
        [Display(Name = "No cpte pdt")]
        public string ProductAccountingGroupCode { get; set; }

        [DataMember]
        [Display(Name = "No cpte catégorie")]
        public string ProductCategoryAccountingGroupCode { get; set; }

        [DataMember]
        [Display(Name = "No cpte sous-catégorie")]
        public string ProductSubCategoryAccountingGroupCode { get; set; }

        /// <summary>
        /// Looks the group up by SalesOrderName. SalesOrderGroup keeps its current value when the
        /// name is null or empty, the map is null or the key is absent. Key matching follows the
        /// dictionary's own comparer.
        /// </summary>
        public void RecomputeSalesOrderGroup(Dictionary<string, string> salesOrderGroupDic)
        {
            if (!string.IsNullOrEmpty(this.SalesOrderName) && salesOrderGroupDic != null && salesOrderGroupDic.ContainsKey(this.SalesOrderName))
            {
                this.SalesOrderGroup = salesOrderGroupDic[this.SalesOrderName];
            }
        }

        [DataMember]
        [Display(Name = "Code barre")]
        public string BarCode { get; set; }

        [DataMember]
        [Display(Name = "Code pdt")]
        public string Code { get; set; }

        [DataMember]
        [Display(Name = "Code remise")]
        public string SpecialOfferCode { get; set; }

        [DataMember]
        [Display(Name = "Taux remise")]
        public double DiscountPercentInfo { get; set; }

        [DataMember]
        [Display(Name = "Nom remise")]
        public string SpecialOfferName { get; set; }

        [DataMember]
        [Display(Name = "Libellé article")]
        public string Name { get; set; }

        [DataMember]
        [Display(Name = "Article parent")]
        public string ParentName { get; set; }

        [DataMember]
        [Display(Name = "Identifiant article")]
        public string ProductId { get; set; }

        [DataMember]
        [Display(Name = "Quantité")]
        public double Qty { get; set; }

        [DataMember]
        [Display(Name = "PUAHT")]
        public decimal UnitCostPriceTaxExcluding { get; set; }

        /// <summary>
        /// Because it is a data member, serializing calls the getter and sends the computed figure.
        /// Deserializing sets the cache directly, so the receiver does not recompute it.
        /// </summary>
        private decimal? _TotalMargin;
        [DataMember]
        [Display(Name = "Total marge")]
        public decimal TotalMargin 
        {
            get
            {
                if (_TotalMargin == null)
                {
                    // Margin is the tax-excluded total minus quantity times unit cost, e.g. total
                    // 20, Qty 2 and cost 6 give 8. Once this is cached, later changes to those
                    // inputs are not reflected.
                    this._TotalMargin = this.TotalDueTaxExcluding - (decimal)this.Qty * this.UnitCostPriceTaxExcluding;
                }
                return _TotalMargin.Value;
            }
            set
            {
                this._TotalMargin = value;
            }
        }

        private decimal? _UnitMargin;
        [DataMember]
        [Display(Name = "Marge Unitaire")]
        public decimal UnitMargin 
        {
            get
            {
                if (_UnitMargin == null)
                {
                    // Reading this also fills the UnitPriceTaxExcluding cache, e.g. UnitPrice 12
                    // at TaxRate 0.2 gives 10, and with a cost of 6 a unit margin of 4.
                    this._UnitMargin = this.UnitPriceTaxExcluding - this.UnitCostPriceTaxExcluding;
                }
                return _UnitMargin.Value;
            }
            set
            {
                this._UnitMargin = value;
            }
        }

        private decimal? _UnitPriceTaxExcluding;
        [DataMember]
        [Display(Name = "PU HT")]
        public decimal UnitPriceTaxExcluding
        {
            get
            {
                if (_UnitPriceTaxExcluding == null)
                {
                    // TaxRate is taken as a fraction, so the tax-included price is divided by 1 +
                    // rate. The quotient is not rounded, unlike in RecomputeTaxes.
                    this._UnitPriceTaxExcluding = this.UnitPrice / (decimal.One + (decimal)this.TaxRate);
                }
                return _UnitPriceTaxExcluding.Value;
            }
            set
            {
                this._UnitPriceTaxExcluding = value;
            }
        }
        /// <summary>
        /// The tax-included price from which UnitPriceTaxExcluding is derived on its first read.
        /// </summary>
        [DataMember]
        [Display(Name = "PU TTC")]
        public decimal UnitPrice { get; set; }

        [DataMember]
        [Display(Name = "Sous-total TTC")]
        public decimal SubTotal { get; set; }

        [DataMember]
        [Display(Name = "Total remise TTC")]
        public decimal TotalDiscountValue { get; set; }

        /// <summary>
        /// A fraction such as 0.2, as the divisions by 1 + TaxRate in this class require.
        /// </summary>
        [DataMember]
        [Display(Name = "Taux TVA")]
        public double TaxRate { get; set; }

        [DataMember]
        [Display(Name = "Catégorie d'opération")]
        public int? OperationCategory { get; set; }

        [DataMember]
        [Display(Name = "Code TVA")]
        public string TaxCode { get; set; }

        /// <summary>
        /// Written by RecomputeTaxes and read by TotalMargin.
        /// </summary>
        [DataMember]
        [Display(Name = "Total HT")]
        public decimal TotalDueTaxExcluding { get; set; }

        [DataMember]
        [Display(Name = "Total TTC")]
        public decimal TotalDue { get; set; }

        [DataMember]
        [Display(Name = "Nombre de couvert")]
        public int TotalGuestCount { get; set; }

        [DataMember]
        [Display(Name = "Total TVA")]
        public decimal TotalTaxAmount { get; set; }

        [DataMember]
        [Display(Name = "Taux service")]
        public double ServiceRate { get; set; }

        [DataMember]
        public string ServiceRateCode { get; set; }

        public string GetFullProductCategoryName()
        {
            // The "p" format multiplies by 100 and uses the current culture's percent pattern and
            // decimals, so a 0.2 rate shows as 20 percent inside the parentheses.
            return this.ProductCategoryName + "(" + this.TaxRate.ToString("p") + ")";
        }

        public void RecomputeTaxes()
        {
            // Works backward from TotalDue, rounding to cents with halves away from zero, e.g.
            // 10.00 at 0.055 gives 9.478..., rounded to 9.48.
            this.TotalDueTaxExcluding = Math.Round(this.TotalDue / (decimal.One + (decimal)this.TaxRate), 2, MidpointRounding.AwayFromZero);
            // Tax is taken as the remainder, here 0.52, so the excluded total plus tax always
            // equals TotalDue exactly. A TotalMargin that is already cached is not refreshed by
            // this call.
            this.TotalTaxAmount = this.TotalDue - TotalDueTaxExcluding;
        }

        [DataMember]
        [Display(Name = "Zone")]
        public string Area { get; set; }

        private string _CreateHour;
        [DataMember]
        [Display(Name = "Heure")]
        public string CreateHour 
        {
            get
            {
                if (this._CreateHour == null)
                {
                    // "HH" gives the 24-hour hour with two digits, so 9:30 becomes "09H" and 14:05
                    // becomes "14H". The text then stays fixed even if CreatedDate changes.
                    this._CreateHour = this.CreatedDate.ToString("HH") + "H";
                }
                return this._CreateHour;
            }
            set
            {
                this._CreateHour = value;
            }
        }

        private int? _CreateMonth;
        [DataMember]
        [Display(Name = "Mois")]
        public int CreateMonth 
        {
            get
            {
                if (this._CreateMonth == null)
                {
                    // Month number from 1 to 12, taken from CreatedDate on first read.
                    this._CreateMonth = CreatedDate.Month;
                }

                return this._CreateMonth.Value;
            }
            set
            {
                this._CreateMonth = value;
            }
        }

        private string _CreateDayOfWeek;
        [DataMember]
        [Display(Name = "Jour")]
        public string CreateDayOfWeek
        {
            get
            {
                if (this._CreateDayOfWeek == null)
                {
                    // DayOfWeek counts Sunday as 0, so the prefix runs from 1 for Sunday to 7 for
                    // Saturday, followed by the current culture's abbreviated day name. The
                    // numeric prefix makes text sorting follow that week order.
                    this._CreateDayOfWeek = ((int)this.CreatedDate.DayOfWeek + 1).ToString() + "=" + this.CreatedDate.ToString("ddd");
                }
                return this._CreateDayOfWeek;
            }
            set
            {
                this._CreateDayOfWeek = value;
            }
        }

        [Display(Name = "Hors CA")]
        [DataMember] 
        public bool OffSales { get; set; }
        
        [Display(Name = "Carte Cadeaux")]
        [DataMember] 
        public bool GiftCard { get; set; }

        [DataMember]
        [Display(Name = "Partie de la journée")]
        public int DayPart { get; set; }

        [DataMember]
        [Display(Name = "Origine")]
        public string SourceOrigin { get; set; }

        private string _SalesChannel;
        [DataMember]
        [Display(Name = "Canal")]
        public string SalesChannel 
        {
            get
            {
                // A null or empty value is replaced on read, so assigning an empty string brings
                // back the derived channel instead of storing it.
                if (String.IsNullOrEmpty(this._SalesChannel))
                {
                    // An empty SourceOrigin means "CAISSES" and any non-empty SourceOrigin gives
                    // "PLATEFORMES". The choice is cached, so a later change of SourceOrigin has
                    // no effect.
                    if (String.IsNullOrEmpty(this.SourceOrigin))
                    {
                        this._SalesChannel = "CAISSES";
                    }
                    else
                    {
                        this._SalesChannel = "PLATEFORMES";
                    }
                }
                return this._SalesChannel;
            }
            set { this._SalesChannel = value; }
        }

        [Display(Name = "Offert")]
        [DataMember] 
        public bool IsFree { get; set; }
        /// <summary>
        /// xFlags and DepositTicketNumber carry no DataMember attribute, so DataContractSerializer
        /// leaves both out of the serialized line.
        /// </summary>
        public Int32 xFlags { get; set; }
        public String DepositTicketNumber { get; set; }
    }
}
