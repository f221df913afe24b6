/*
 * Data-contract row carrying a product code, a name and a stock quantity, with no behavior.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ProductInStockLine
{
    [DataMember]
    public string Code { get; set; } = null!;

    [DataMember]
    public string Name { get; set; } = null!;

    [DataMember]
    public decimal QtyInStock { get; set; }
}
