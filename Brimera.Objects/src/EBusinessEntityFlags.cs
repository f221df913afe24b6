/*
 * Data-contract flag set for business entities: None is 0, and IsRefBusinessEntity is bit 1.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "EBusinessEntityFlags")]
[Flags]
public enum EBusinessEntityFlags
{
    [EnumMember]
    None,
    [EnumMember]
    IsRefBusinessEntity = 1,
}
