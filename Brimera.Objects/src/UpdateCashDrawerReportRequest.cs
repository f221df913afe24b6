/*
 * Carries what an update of one cash drawer report sends: report number, drawer code, an integer
 * closing status, a comment, and the login and machine name that go with it.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class UpdateCashDrawerReportRequest
    {
        [DataMember]
        public string ReportNumber { get; set; }


        [DataMember]
        public string CashDrawerCode { get; set; }

        [DataMember]
        public int ClosedStatus { get; set; }


        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }

    }
}
