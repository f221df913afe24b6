/*
 * Data-contract opening behaviours: Open is 0 and the default, New is 1 and Select is 2.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "OpeningBehaviour")]
public enum EOpeningBehaviour
{
    [EnumMember]
    Open,
    [EnumMember]
    New,
    [EnumMember]
    Select
}
