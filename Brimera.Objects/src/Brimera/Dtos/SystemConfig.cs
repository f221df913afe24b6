/*
 * Data contract that carries two recipient mail strings, for accounting exports and cash drawer
 * reports, and an array of accounting export model names.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class SystemConfig
    {
        [DataMember]
        public string AccountingExportRecipientMail { get; set; }
        [DataMember]
        public string CashDrawerReportRecipientMail { get; set; }
        [DataMember]
        public string[] AccountingExportModelNames { get; set; }
    }
}
