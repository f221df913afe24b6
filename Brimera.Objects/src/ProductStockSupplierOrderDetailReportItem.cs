/*
 * Data contract for one product line of a supplier stock order report: unit, tax-excluded unit
 * price, remaining quantity and the low and max stock levels, all held as preformatted strings.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ProductStockSupplierOrderDetailReportItem : ReportItem
{

    public ProductStockSupplierOrderDetailReportItem() { }

    [DataMember(Name = "ProductName")]
    public string ProductName { get; set; }

    [DataMember(Name = "Unit")]
    public string Unit { get; set; }

    [DataMember(Name = "UnitPriceTaxEcluding")]
    public string UnitPriceTaxEcluding { get; set; }

    [DataMember(Name = "RemainingQty")]
    public string RemainingQty { get; set; }

    [DataMember(Name = "LowLevel")]
    public string LowLevel { get; set; }

    [DataMember(Name = "MaxLevel")]
    public string MaxLevel { get; set; }

}
