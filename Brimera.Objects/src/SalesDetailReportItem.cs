/*
 * Report section for sales broken down by product category. It holds the per-category items and
 * flattens itself, a computed grand total and each category with its own summary into a single
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesDetailReportItem : ReportItem
    {
        private string _Title;
        private string _Description;

        public SalesDetailReportItem() { }

        public SalesDetailReportItem(string title, string description = null)
        {
            this._Title = title;
            this._Description = description;
        }

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Recomputed on every read from the categories' own Resumee values, with the currency
        /// symbol read from SystemConfig at that moment; with no categories the total is 0.
        /// </summary>
        public TotalResumeeReportItem Resumee
        {
            get 
            {
                TotalResumeeReportItem result = new TotalResumeeReportItem();
                result.Value = 0M;
                result.Unity = SystemConfig.CurrencySymbol;
                result.Name = "TOTAL";
                if (this.ProductCategorySalesReportItems != null)
                {
                    foreach (ProductCategorySalesReportItem psri in ProductCategorySalesReportItems)
                    {
                        result.Value += psri.Resumee.Value;
                    }
                }

                return result;
            }
        }

        [DataMember]
        public ProductCategorySalesReportItem[] ProductCategorySalesReportItems { get; set; }

        /// <summary>
        /// Output order is this item, the grand total, then each category followed by its summary.
        /// Two categories give six items; a null array gives only this item, while an empty array
        /// still adds a zero total.
        /// </summary>
        public override IEnumerable<ReportItem> ToSingleReportItems()
        {
            List<ReportItem> lst = new List<ReportItem>();
            lst.Add(this);
            if (this.ProductCategorySalesReportItems != null)
            {
                lst.Add(Resumee);
                foreach (ProductCategorySalesReportItem psri in ProductCategorySalesReportItems)
                {
                    lst.Add(psri);
                    lst.Add(psri.Resumee);
                }
            }
            return lst.ToArray();
        }
    }
}
