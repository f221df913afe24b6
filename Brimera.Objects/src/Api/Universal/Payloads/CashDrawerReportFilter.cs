using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Selection used to read CashDrawer reports : a period and, optionally, one drawer.
    /// </summary>
    [DataContract]
    public class CashDrawerReportFilter
    {
        /// <summary>
        /// Year of the period read.
        /// </summary>
        [DataMember]
        public int Year { get; set; }

        /// <summary>
        /// Month of the period, combined with Year.
        /// </summary>
        [DataMember]
        public int Month { get; set; }

        /// <summary>
        /// Optional: narrows the reports to one drawer.
        /// </summary>
        [DataMember]
        public string CashDrawerCode { get; set; }
    }
}
