/*
 * Describes one product row of a lost-sales report, with quantities, prices and margins; the
 * Display attributes supply the French column headings. Most values are filled in by whoever
 * builds the row. TotalQty and CreateDayOfWeek are derived here and have no DataMember, so they
 * are left out of data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Brimera.Objects
{
    [DataContract]
    public class LostSalesOrderDetailLine : BaseObject, IProductCategoryName
    {
        public LostSalesOrderDetailLine()
        {
        }

        [Display(Name = "Date de création")]
        [DataMember]
        public DateTime CreateDate { get; set; }

        [Display(Name = "Date de perte")]
        [DataMember]
        public DateTime ArchiveDate { get; set; }

        [DataMember]
        [Display(Name = "Catégorie")]
        public string ProductCategoryName { get; set; }

        [DataMember]
        [Display(Name = "Sous-Catégorie")]
        public string ProductSubCategoryName { get; set; }

        [DataMember]
        [Display(Name = "Id pdt")]
        public Guid ProductId { get; set; }

        [DataMember]
        [Display(Name = "Code pdt")]
        public string Code { get; set; }

        [DataMember]
        [Display(Name = "Libellé article")]
        public string Name { get; set; }

        [DataMember]
        [Display(Name = "Quantité perdue")]
        public double LostQty { get; set; }

        [DataMember]
        [Display(Name = "Quantité vendue")]
        public double SoldQty { get; set; }

        /// <summary>
        /// Computed on each read as lost plus sold: 2 lost and 3 sold give 5.
        /// </summary>
        [Display(Name = "Quantité totale")]
        public double TotalQty { get { return LostQty + SoldQty; } }

        [DataMember]
        [Display(Name = "Taux TVA")]
        public double TaxRate { get; set; }

        [DataMember]
        [Display(Name = "PUAHT")]
        public decimal UnitCostPriceTaxExcluding { get; set; }

        [DataMember]
        [Display(Name = "MARGE UHT")]
        public decimal UnitMarginTaxExcluding { get; set; }

        [DataMember]
        [Display(Name = "PU HT")]
        public decimal UnitPriceTaxExcluding { get; set; }

        [DataMember]
        [Display(Name = "Total marge perdue")]
        public decimal TotalMarginDue { get; set; }

        [DataMember]
        [Display(Name = "PU TTC")]
        public decimal UnitPrice { get; set; }

        [DataMember]
        [Display(Name = "Total TTC perdu")]
        public decimal TotalDue { get; set; }

        [DataMember]
        [Display(Name = "Raison de la perte")]
        public string LostReason { get; set; }

        /// <summary>
        /// Null means the text has not been computed yet; the getter fills it once.
        /// </summary>
        private string _CreateDayOfWeek = null;
        [Display(Name = "Jour")]
        public string CreateDayOfWeek
        {
            get
            {
                if (_CreateDayOfWeek == null)
                {
                    // DayOfWeek counts Sunday as 0, so adding 1 numbers the days Sunday 1 through
                    // Saturday 7. A Monday gives "2=" followed by the abbreviated day name in the
                    // current culture, and the number prefix makes the texts sort in week order.
                    // The result is cached, so a later change to CreateDate does not update it.
                    _CreateDayOfWeek = ((int)CreateDate.DayOfWeek + 1).ToString() + "=" + CreateDate.ToString("ddd");
                }
                return _CreateDayOfWeek;
            }
            set
            {
                // Replaces the cached text. Setting null makes the next read recompute it from
                // CreateDate.
                _CreateDayOfWeek = value;
            }
        }
    }
}
