using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The default value 0 targets a single order line.
/// </summary>
[DataContract(Name = "SpecialOfferTarget")]
public enum ESpecialOfferTarget
{
    [EnumMember]
    SalesOrderDetail = 0,

    [EnumMember]
    SalesOrder = 1,
    /// <summary>An offer a customer account carries.</summary>
    [EnumMember]
    Customer = 2,
    // The name the back office gives to an offer on a table's order.
    Table = SalesOrder,
    // The name another version gives to the lines target.
    ITEMS = SalesOrderDetail
}
