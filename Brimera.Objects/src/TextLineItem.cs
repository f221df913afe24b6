/*
 * Serializable line item of styled text: font style, size and weight, plus underline and inverse
 * flags, beside the base alignment and margins. The parameterless constructor starts from Left,
 * while the full one defaults to Center.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class TextLineItem : BaseLineItem
{
    public TextLineItem() : base(ETextAlignment.Left)
    {
    }

    /// <summary>
    /// Alignment and margins go to the base constructor. The other style arguments are stored here
    /// and default to Normal or false.
    /// </summary>
    public TextLineItem(string text, ETextAlignment textAlignment = ETextAlignment.Center,
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal,
        EFontStyle fontStyle = EFontStyle.Normal,
        bool underline = false,
        int marginLeft = 0,
        int marginRight = 0,
        bool inverseWhiteBlack = false
    )
        : base(textAlignment, marginLeft, marginRight)
    {
        Text = text;
        FontWeight = fontWeight;
        FontSize = fontSize;
        FontStyle = fontStyle;
        Underline = underline;
        InverseWhiteBlack = inverseWhiteBlack;
    }

    [DataMember] public EFontStyle FontStyle { get; set; }
    [DataMember] public EFontSize FontSize { get; set; }

    [DataMember] public EFontWeight FontWeight { get; set; }

    [DataMember] public bool Underline { get; set; }

    [DataMember] public bool InverseWhiteBlack { get; set; }

    [DataMember] public string Text { get; set; }
}
