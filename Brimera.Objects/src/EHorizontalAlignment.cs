/*
 * Data-contract horizontal alignments: Left is 0 and the default, Center is 1 and Right is 2.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "HorizontalAlignment")]
public enum EHorizontalAlignment
{
    [EnumMember]
    Left,
    [EnumMember]
    Center,
    [EnumMember]
    Right
}
