/*
 * Data-contract move directions: Up is 0 and the default, and Down is 1.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "MoveDirection")]
public enum EMoveDirection
{
    [EnumMember]
    Up,
    [EnumMember]
    Down
}
