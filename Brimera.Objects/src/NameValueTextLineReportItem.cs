/*
 * Report line pairing a name, a value held as free text rather than a number, and a unit text.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    public class NameValueTextLineReportItem : ReportItem
    {
        public NameValueTextLineReportItem() { }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Unity { get; set; }
    }
}
