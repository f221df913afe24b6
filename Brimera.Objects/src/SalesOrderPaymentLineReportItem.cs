/*
 * A payment report item with a title, a description and payment lines, whose Total and TotalQty
 * are computed on each read rather than stored or serialized.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderPaymentLineReportItem : ReportItem
    {
        public SalesOrderPaymentLineReportItem()
        {
        }

        /// <summary>
        /// Writes the backing fields directly; these setters raise no notification either way.
        /// </summary>
        public SalesOrderPaymentLineReportItem(string title, string description)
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


        [DataMember]
        public SalesOrderPaymentLine[] SalesOrderPaymentLines { get; set; }

        public decimal Total
        {
            get
            {
                // Null or empty lines give 0; otherwise, for example, lines with TotalLine 10.50
                // and 4.50 give 15.00.
                if (SalesOrderPaymentLines != null && SalesOrderPaymentLines.Length > 0)
                {
                    return SalesOrderPaymentLines.Sum(it => it.TotalLine);
                }
                return 0;
            }
        }
        public int TotalQty
        {
            get
            {
                if (SalesOrderPaymentLines != null && SalesOrderPaymentLines.Length > 0)
                {
                    // Enumerable.Sum over int is checked, so an overflowing quantity total throws
                    // instead of wrapping.
                    return SalesOrderPaymentLines.Sum(it => it.Qty);
                }
                return 0;
            }
        }
    }
}
