/*
 * Data-contract levels numbered 0 to 3; Null is the member 0, not a null reference.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "Level")]
public enum ELevel
{
    [EnumMember]
    Null,
    [EnumMember]
    Normal,
    [EnumMember]
    Low,
    [EnumMember]
    Out
}
