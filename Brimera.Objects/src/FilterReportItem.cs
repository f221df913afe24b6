/*
 * Report item that holds only a title, serialized as a data member; the parameterless constructor
 * leaves it null until assigned.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class FilterReportItem : ReportItem
    {
        private string _Title;

        public FilterReportItem() { }

        public FilterReportItem(string title)
        {
            this._Title = title;
        }

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
    }
}
