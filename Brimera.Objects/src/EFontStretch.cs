/*
 * Data-contract font stretch values: Normal is 0 and the default, Condensed is 1 and
 * UltraCondensed is 2.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "FontStretch")]
public enum EFontStretch
{
    [EnumMember]
    Normal,
    [EnumMember]
    Condensed,
    [EnumMember]
    UltraCondensed
}
