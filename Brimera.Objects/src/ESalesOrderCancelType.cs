/*
 * How an order is taken off: deleted, lost, merged, cancelled, or as a stock movement (0 to 4).
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "SalesOrderCancelType")]
public enum ESalesOrderCancelType
{
    [EnumMember] Delete = 0,
    [EnumMember] Lost = 1,
    [EnumMember] Merge = 2,
    [EnumMember] Cancel = 3,
    [EnumMember] StockMovement = 4,
}
