/*
 * A sales totals report item with a title, a description and three stored totals, from which
 * TotalAll is derived.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class TotalSalesReportItem : ReportItem
    {
        public TotalSalesReportItem()
        {
        }

        /// <summary>
        /// Sets the backing fields directly; the setters add nothing beyond storage.
        /// </summary>
        public TotalSalesReportItem(string title, string description)
        {
            this._Title = title;
            this._Description = description;
        }

        private string _Description;
        [DataMember]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        private string _Title;
        [DataMember]
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }

        /// <summary>
        /// Computed on each read and not a data member, so only the three parts are serialized; for
        /// example sales 100, gift cards 20 and off-sales 5 give 125.
        /// </summary>
        public decimal TotalAll
        {
            get {
                return TotalSales + TotalGiftCard+TotalOffSales;
            }
        }

        [DataMember]
        public decimal TotalGiftCard { get; set; }

        [DataMember]
        public decimal TotalSales { get; set; }

        [DataMember]
        public decimal TotalOffSales { get; set; }

    }
}
