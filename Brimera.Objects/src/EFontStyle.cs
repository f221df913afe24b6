/*
 * Data-contract font styles: Normal is 0 and Italic is 1; REGULAR, without EnumMember, shares
 * Normal's number.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "FontStyle")]
public enum EFontStyle
{
    [EnumMember]
    Normal,
    [EnumMember]
    Italic,
    REGULAR = Normal,
}
