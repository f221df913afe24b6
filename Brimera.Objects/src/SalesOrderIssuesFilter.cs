/*
 * Date range and cash drawer code for listing sales order issues; both dates may be null.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderIssuesFilter
    {
        [DataMember]
        public DateTime? BeginDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public string CashDrawerCode { get; set; }
    }
}
