/*
 * Data-contract bill-group compute methods, numbered 0 (Default) to 2 in declaration order.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "BillGroupComputeMethod")]
public enum EBillGroupComputeMethod
{
    [EnumMember]
    Default,
    [EnumMember]
    GroupByDay,
    [EnumMember]
    GroupByName
}
