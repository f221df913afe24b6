/*
 * Data-contract customer option types: MemberCard is 0, Discount is 1 and FidelityProgram is 2.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "OptionForCustomerType")]
public enum EOptionForCustomerType
{
    [EnumMember]
    MemberCard,
    [EnumMember]
    Discount,
    [EnumMember]
    FidelityProgram,
}
