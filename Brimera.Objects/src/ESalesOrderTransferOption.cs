using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// Bit flags. Tax | UnitPrice = 3 transfers both.
/// </summary>
[DataContract(Name = "SalesOrderTransferOption")]
[Flags]
public enum ESalesOrderTransferOption
{
    [EnumMember] None = 0,
    [EnumMember] Tax = 0x1,
    [EnumMember] UnitPrice = 0x2,
    // Moving an order onto another one merges the two.
    [EnumMember] MergeSalesOrders = 0x4,
}
