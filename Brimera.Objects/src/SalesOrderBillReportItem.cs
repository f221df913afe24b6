/*
 * Data contract for printing a sales order bill: the order, its detail lines, its tax lines and an
 * optional eco part amount left null when absent.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class SalesOrderBillReportItem : ReportItem
{

    public SalesOrderBillReportItem() { }

    [DataMember(Name = "SalesOrder")]
    public SalesOrder SalesOrder { get; set; }

    [DataMember(Name = "EcoPart")]
    public decimal? EcoPart { get; set; }

    [DataMember(Name = "SalesOrderDetails")]
    public SalesOrderDetail[] SalesOrderDetails { get; set; }

    [DataMember(Name = "TaxLines")]
    public TaxLine[] TaxLines { get; set; }

}
