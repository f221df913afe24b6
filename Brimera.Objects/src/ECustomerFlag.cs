/*
 * Data-contract customer flags: None is 0, and HasStartedCustomerOptions is bit 1.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CustomerFlag")]
[Flags]
public enum ECustomerFlag
{
    [EnumMember]
    None,
    [EnumMember]
    HasStartedCustomerOptions = 1,
}
