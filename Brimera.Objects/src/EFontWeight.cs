/*
 * Data-contract font weights: Normal is 0 and Bold is 1; NORMAL, without EnumMember, shares
 * Normal's number.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "FontWeight")]
public enum EFontWeight
{
    [EnumMember]
    Normal,
    [EnumMember]
    Bold,
    NORMAL = Normal,
}
