/*
 * Report line pairing a name with a decimal value and a unit text; the value is numeric, unlike
 * the string value of NameValueTextLineReportItem.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    public class NameValueLineReportItem : ReportItem
    {
        public NameValueLineReportItem() { }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public string Unity { get; set; }
    }
}
