/*
 * Data contract holding a supplier's name, phone, mobile and contact strings for a stock report
 * line.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ProductStockSupplierReportItem : ReportItem
{

    public ProductStockSupplierReportItem() { }

    [DataMember(Name = "SupplierName")]
    public string SupplierName { get; set; }

    [DataMember(Name = "Phone")]
    public string Phone { get; set; }

    [DataMember(Name = "Mobile")]
    public string Mobile { get; set; }

    [DataMember(Name = "Contact")]
    public string Contact { get; set; }

}
