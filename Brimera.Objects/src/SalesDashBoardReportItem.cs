using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A user's dashboard for the current service: tickets closed and open, totals, guests,
    /// average ticket, and the service's sales by hour, by sales type and by payment type.
    /// </summary>
    [DataContract]
    public class SalesDashBoardReportItem : ReportItem
    {
        [DataMember] public int ClosedSalesOrderCount { get; set; }
        [DataMember] public decimal ClosedSalesOrdersTotalDue { get; set; }
        [DataMember] public int SessionSalesOrderCount { get; set; }
        [DataMember] public decimal SessionSalesOrdersTotalDue { get; set; }
        [DataMember] public int SessionGuestCount { get; set; }
        [DataMember] public decimal SessionAvgTotalDue { get; set; }
        [DataMember] public decimal SessionAvgTotalDuePerGuest { get; set; }
        [DataMember] public TimeValueLine[] SessionSalesOrdersPerHour { get; set; }
        [DataMember] public SalesBySalesTypeReportItem[] SessionSalesBySalesType { get; set; }
        [DataMember] public PaymentLine[] SessionPaymentsByPaymentType { get; set; }
    }

    /// <summary>Sales of one sales type.</summary>
    [DataContract]
    public class SalesBySalesTypeReportItem : ReportItem
    {
        [DataMember] public string SalesTypeName { get; set; }
        [DataMember] public decimal? TotalDue { get; set; }
    }
}
