/*
 * Data contract for one product line of a stock detail report; name, unit and quantity are all
 * strings, so any number formatting happens before they are set.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ProductStockDetailReportItem : ReportItem
{

    public ProductStockDetailReportItem() { }

    [DataMember(Name = "ProductName")]
    public string ProductName { get; set; }

    [DataMember(Name = "Unit")]
    public string Unit { get; set; }

    [DataMember(Name = "Qty")]
    public string Qty { get; set; }

}
