/*
 * Report item holding one titled decimal value; both are serialized, and the title-only
 * constructor leaves Value at zero.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SingleReportItem : ReportItem
    {
        private string _Title;

        public SingleReportItem() { }

        public SingleReportItem(string title)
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
        public decimal Value { get; set; }
    }
}
