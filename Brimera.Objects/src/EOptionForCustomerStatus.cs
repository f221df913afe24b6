/*
 * Data-contract option statuses: Inactive is 0, so an unset value reads as Inactive; Active is 1.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "OptionForCustomerStatus")]
public enum EOptionForCustomerStatus
{
    [EnumMember]
    Inactive,
    [EnumMember]
    Active
}
