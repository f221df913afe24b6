/*
 * Report section that carries one CashFund object under a title; both are serialized, and the
 * title-only constructor leaves CashFund null until it is set.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CashFundReportItem : ReportItem
    {
        private string _Title;

        public CashFundReportItem() { }

        public CashFundReportItem(string title)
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
        public CashFund CashFund { get; set; }
    }
}
