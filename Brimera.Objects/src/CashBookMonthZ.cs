using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // « Z » associés à une ligne du journal.
    // Expected = espèces attendues du Z, Counted/Difference = comptage.
    [DataContract]
    public class CashBookMonthZ
    {
        /// <summary>
        /// One Z report of the cash book, with the cash it expected and, once the drawer has been
        /// counted, the counted amount and the gap.
        /// </summary>
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public string ReportNumber { get; set; }
        [DataMember] public DateTime? Begin { get; set; }
        [DataMember] public DateTime? End { get; set; }
        [DataMember] public decimal Expected { get; set; }
        /// <summary>
        /// Counted and Difference stay null until a count exists. A count of zero is a real value,
        /// so do not treat it as missing.
        /// </summary>
        [DataMember] public decimal? Counted { get; set; }
        [DataMember] public decimal? Difference { get; set; }
        [DataMember] public string Reason { get; set; }
    }
}
