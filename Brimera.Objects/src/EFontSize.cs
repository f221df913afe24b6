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
    Huge,
    /// <summary>Double height (9), and the enlarged receipt footers (10, 11).</summary>
    [EnumMember]
    DoubleHeight,
    [EnumMember]
    LargeFooter,
    [EnumMember]
    ExtraLargeFooter,
    // Names other versions give to these sizes: the ESC/POS multipliers (width X, height Y) and
    // the police numbers, which follow the order above from ePolice1 = Normal.
    Default = Normal,
    ExtraSmall = VerySmall,
    Rather = Title,
    Big = Header1,
    Big2X1Y = Header2,
    Big3X1Y = Header3,
    Big2X = Title,
    Big3X2Y = ExtraLarge,
    Big3X3Y = ExtraLarge,
    ePolice2 = Header1,
    ePolice3 = Header2,
    ePolice4 = Header3,
    ePolice5 = Title,
    ePolice6 = Small,
    ePolice7 = VerySmall,
    // Names the ESC/POS text reader gives to the sizes EscPos prints: double width and height (Title), NormalPlus (Header2), the small font NormalMinus.
    DoubleWidthHeight = Title,
    NormalPlus = Header2,
    NormalMinus = Small,
    // Names the till's receipt printing gives: Large is Big, double and triple width are
    // Big2X1Y and Big3X1Y, the smaller font is NormalMinus.
    Large = Header1,
    DoubleWidth = Header2,
    TripleWidth = Header3,
    SMALLER_NORMAL = Small,
    // Names the kiosk sample tickets give: a taller-only size is the double height (Header1), the
    // quadruple sizes are Huge.
    DoubleHigh = Header1,
    TripleHeight = Header1,
    QuadrupleHeight = Header1,
    QuadrupleWidth = Huge,
    QuadrupleWidthAndHeight = Huge,
}
