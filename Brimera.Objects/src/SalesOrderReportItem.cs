/*
 * Data contract for printing one sales order with its detail lines, payments and tax lines, plus
 * an optional eco part amount that stays null when none applies.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class SalesOrderReportItem : ReportItem
{

    public SalesOrderReportItem() { }

    [DataMember(Name = "SalesOrder")]
    public SalesOrder SalesOrder { get; set; }

    [DataMember(Name = "SalesOrderDetails")]
    public SalesOrderDetail[] SalesOrderDetails { get; set; }

    [DataMember(Name = "SalesOrderPayments")]
    public SalesOrderPayment[] SalesOrderPayments { get; set; }

    [DataMember(Name = "TaxLines")]
    public TaxLine[] TaxLines { get; set; }

    [DataMember(Name = "EcoPart")]
    public decimal? EcoPart { get; set; }

}
