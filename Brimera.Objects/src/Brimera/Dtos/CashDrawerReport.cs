/*
 * Holds one cash drawer report record as a data contract; all four properties are marked for
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class CashDrawerReport
    {
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string CashDrawerCode { get; set; }
        [DataMember]
        public string ReportNumber { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }
}
