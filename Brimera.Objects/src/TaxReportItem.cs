/*
 * Tax breakdown of a report: TaxLines and OffSalesTaxLines hold tax lines, and the Total* and
 * OffSalesTotal* properties sum their included-tax, excluding-tax and tax amounts on each read. A
 * separate gift-card total drives HasGiftCard, which together with HasOffSales decides
 * HasOffTaxes. Only the two arrays, the title and the gift-card total are serialized, and the
 * derived values are recomputed rather than stored.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class TaxReportItem : ReportItem
    {
        private string _Title;
        private decimal _TotalGiftCard;

        public TaxReportItem() { }

        public TaxReportItem(string title)
        {
            this._Title = title;
        }

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DataMember]
        public TaxLine[] TaxLines { get; set; }

        /// <summary>
        /// A null or empty array gives 0; otherwise the column is summed over every line. Example:
        /// lines with 12.00 and 6.00 give 18.00. The other five totals follow the same pattern.
        /// </summary>
        public decimal TotalAllTaxesIncluded
        {
            get
            {
                if (this.TaxLines == null || this.TaxLines.Length == 0)
                {
                    return 0M;
                }
                return this.TaxLines.Select(it => { return it.AllTaxesIncluded; }).DefaultIfEmpty().Sum();
            }
        }

        public decimal TotalExcludingTax
        {
            get
            {
                if (this.TaxLines == null || this.TaxLines.Length == 0)
                {
                    return 0M;
                }
                return this.TaxLines.Select(it => { return it.ExcludingTax; }).DefaultIfEmpty().Sum();
            }
        }

        public decimal TotalTaxAmount
        {
            get
            {
                if (this.TaxLines == null || this.TaxLines.Length == 0)
                {
                    return 0M;
                }
                return this.TaxLines.Select(it => { return it.TaxAmount; }).DefaultIfEmpty().Sum();
            }
        }

        /// <summary>
        /// False when OffSalesTaxLines is null or empty, in which case every off-sales total is
        /// zero.
        /// </summary>
        public bool HasOffSales
        {
            get
            {
                return this.OffSalesTaxLines != null && this.OffSalesTaxLines.Length != 0;
            }
        }

        [DataMember]
        public TaxLine[] OffSalesTaxLines { get; set; }

        /// <summary>
        /// Mirrors the main totals but over OffSalesTaxLines, which are kept apart from TaxLines
        /// and are not part of TotalAllTaxesIncluded.
        /// </summary>
        public decimal OffSalesTotalAllTaxesIncluded
        {
            get
            {
                if (this.OffSalesTaxLines == null || this.OffSalesTaxLines.Length == 0)
                {
                    return 0M;
                }
                return this.OffSalesTaxLines.Select(it => { return it.AllTaxesIncluded; }).DefaultIfEmpty().Sum();
            }
        }

        public decimal OffSalesTotalExcludingTax
        {
            get
            {
                if (this.OffSalesTaxLines == null || this.OffSalesTaxLines.Length == 0)
                {
                    return 0M;
                }
                return this.OffSalesTaxLines.Select(it => { return it.ExcludingTax; }).DefaultIfEmpty().Sum();
            }
        }

        public decimal OffSalesTotalTaxAmount
        {
            get
            {
                if (this.OffSalesTaxLines == null || this.OffSalesTaxLines.Length == 0)
                {
                    return 0M;
                }
                return this.OffSalesTaxLines.Select(it => { return it.TaxAmount; }).DefaultIfEmpty().Sum();
            }
        }

        /// <summary>
        /// True if there is a non-zero gift-card total or any off-sales line; each part is checked
        /// by its own property.
        /// </summary>
        public bool HasOffTaxes
        {
            get
            {
                return this.HasGiftCard == true || this.HasOffSales == true;
            }
        }

        public bool HasGiftCard
        {
            get
            {
                // Any non-zero value counts, including a negative total.
                return this.TotalGiftCard != 0;
            }
        }

        [DataMember]
        public decimal TotalGiftCard
        {
            get { return _TotalGiftCard; }
            set { _TotalGiftCard = value; }
        }
    }
}
