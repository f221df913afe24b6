/*
 * Defines data-contract messages for printing Z reports and for building a control strip for a
 * cash drawer report; only members marked DataMember are serialized.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ZControlStripRequest
    {
        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public string ReportNumber { get; set; }

        [DataMember]
        public string RequestUserLogin { get; set; }
    }

    [DataContract]
    public class ZControlStripResult
    {
        [DataMember]
        public string Commands { get; set; }

        [DataMember]
        public int TicketCount { get; set; }

        /// <summary>
        /// Nullable, so either bound may be absent.
        /// </summary>
        [DataMember]
        public System.DateTime? From { get; set; }

        [DataMember]
        public System.DateTime? To { get; set; }
    }

    [DataContract]
    public class ZReportPrintRequest
    {
        [DataMember]
        public ZReportRequest Request { get; set; }

        /// <summary>
        /// Null means no section index is given.
        /// </summary>
        [DataMember]
        public int? SectionIndex { get; set; }
    }
}
