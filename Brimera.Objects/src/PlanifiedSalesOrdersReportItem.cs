/*
 * A report item carrying a title, a subtitle, an array of sales orders and a date-ordering flag;
 * nothing here sorts the orders.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class PlanifiedSalesOrdersReportItem : ReportItem
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string SubTitle { get; set; }
        [DataMember]
        public SalesOrder[] SalesOrders { get; set; }
        [DataMember]
        public bool IsOrderedByDate { get; set; }
    }
}
