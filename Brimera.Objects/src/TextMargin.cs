/*
 * Serializable set of four integer margins, one per side, each defaulting to zero.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class TextMargin
{
    [DataMember] public int Left { get; set; }
    [DataMember] public int Top { get; set; }
    [DataMember] public int Right { get; set; }
    [DataMember] public int Bottom { get; set; }
}
