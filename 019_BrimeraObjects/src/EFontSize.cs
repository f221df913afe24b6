using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The contract name drops the E. The members are not in size order: Normal is 0 and Huge is 8.
/// </summary>
[DataContract(Name = "FontSize")]
public enum EFontSize
{
    [EnumMember]
    Normal,
    [EnumMember]
    Header1,
    [EnumMember]
    Header2,
    [EnumMember]
    Header3,
    [EnumMember]
    Title,
    /// <summary>
    /// Small (5) and VerySmall (6) come after Title. Code must not rely on numeric order to compare
    /// sizes.
    /// </summary>
    [EnumMember]
    Small,
    [EnumMember]
    VerySmall,
    [EnumMember]
    ExtraLarge,
    [EnumMember]
    Huge
}
