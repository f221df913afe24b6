/*
 * Data contract summarizing a customer's sales orders: identity, order count, date range and
 * amount due.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerAccountSalesOrdersResumee
    {
        [DataMember()]
        public decimal TotalDue { get; set; }
        [DataMember()]
        public decimal TotalInAccount { get { return -TotalDue; } private set { } }
        [DataMember()]
        public string CustomerLogin { get; set; }
        [DataMember()]
        public string CustomerMail { get; set; }
        [DataMember()]
        public int SalesOrderCount { get; set; }
        [DataMember()]
        public DateTime FirstSalesOrderDate { get; set; }
        [DataMember()]
        public DateTime LastSalesOrderDate { get; set; }
    }
}
