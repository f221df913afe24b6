using System.Runtime.Serialization;
using System;

namespace Brimera.Objects
{
    /// <summary>
    /// Génération d'un Z
    /// </summary>
    [DataContract]
    public class ZReportRequest
    {
        [DataMember]
        public int ZReportTypeValue { get; set; }
        [DataMember]
        public DateTime? BeginDate { get; set; }
        [DataMember]
        public DateTime? EndDate { get; set; }
        [DataMember]
        public string CashDrawerCode { get; set; }
        [DataMember]
        public string CashDrawerPosMachineName { get; set; }
        [DataMember]
        public string ReportNumber { get; set; }
        /// <summary>
        /// L'utilisateur qui demande l'impression du ticket
        /// </summary>
        [DataMember]
        public string RequestUserLogin { get; set; }
        /// <summary>
        /// La machine qui demande l'impression du ticket
        /// </summary>
        [DataMember]
        public string RequestPosMachineName { get; set; }
        /// <summary>
        /// L"utilisateur enregistré dans le Z
        /// </summary>
        [DataMember]
        public string ReportUserLogin { get; set; }
        /// <summary>
        /// Serialized as the enum itself, unlike ZReportType which travels as its int.
        /// </summary>
        [DataMember]
        public EUserReportKind UserReportKind { get; set; }
        /// <summary>
        /// Unchecked cast over the stored int; not itself a data member.
        /// </summary>
        public EZReportType ZReportType { get { return (EZReportType)ZReportTypeValue; } set { ZReportTypeValue = (int)value; } }

        public ZReportRequest()
        {
        }
    }
}
