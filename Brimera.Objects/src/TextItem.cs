/*
 * Serializable piece of styled text with alignment, font, margins, section and print flags;
 * ParagraphItem filters these by section. It can be built empty, from styled text, or as a
 * member-by-member copy. Pad returns Text widened to a given width according to the alignment.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class TextItem
{
    public TextItem()
    {
    }

    /// <summary>
    /// Section, CrLf, PartialCut, IsReverse and PrintItemType keep their defaults here. The
    /// alignment defaults to Center, not Left.
    /// </summary>
    public TextItem(string text, ETextAlignment textAlignment = ETextAlignment.Center,
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal,
        EFontStyle fontStyle = EFontStyle.Normal,
        bool underline = false,
        int marginLeft = 0,
        int marginRight = 0,
        bool inverseWhiteBlack = false)
    {
        Text = text;

        TextAlignment = textAlignment;
        FontSize = fontSize;
        FontWeight = fontWeight;
        FontStyle = fontStyle;
        Underline = underline;
        MarginLeft = marginLeft;
        MarginRight = marginRight;
        InverseWhiteBlack = inverseWhiteBlack;
    }

    /// <summary>
    /// Copies every settable member, 14 in all. A null source leaves a default item rather than
    /// throwing.
    /// </summary>
    public TextItem(TextItem textItem)
    {
        if (textItem != null) {
            TextAlignment = textItem.TextAlignment;
            FontSize = textItem.FontSize;
            FontStyle = textItem.FontStyle;
            FontWeight = textItem.FontWeight;
            Text = textItem.Text;
            CrLf = textItem.CrLf;
            Section = textItem.Section;
            MarginLeft = textItem.MarginLeft;
            MarginRight = textItem.MarginRight;
            InverseWhiteBlack = textItem.InverseWhiteBlack;
            Underline = textItem.Underline;
            PartialCut = textItem.PartialCut;
            IsReverse = textItem.IsReverse;
            PrintItemType = textItem.PrintItemType;
        }
    }

    [DataMember] public int MarginLeft { get; set; }

    [DataMember] public int MarginRight { get; set; }

    [DataMember] public ETextAlignment TextAlignment { get; set; }

    [DataMember] public EFontSize FontSize { get; set; }

    [DataMember] public EFontWeight FontWeight { get; set; }

    [DataMember] public EFontStyle FontStyle { get; set; }

    [DataMember] public bool PartialCut { get; set; }

    [DataMember] public ETextItemSection Section { get; set; }

    /// <summary>
    /// These read-only members are derived from Section. They are marked DataMember and have an
    /// empty private setter, so values read back during deserialization are discarded.
    /// </summary>
    [DataMember] public bool IsBodySection { get => Section == ETextItemSection.Body; private set { } }
    [DataMember] public bool IsHeaderSection { get => Section == ETextItemSection.Header; private set { } }
    [DataMember] public bool IsFooterSection { get => Section == ETextItemSection.Footer; private set { } }


    [DataMember] public bool Underline { get; set; }

    [DataMember] public bool InverseWhiteBlack { get; set; }

    [DataMember] public string Text { get; set; }

    [DataMember] public bool CrLf { get; set; }

    [DataMember] public bool IsReverse { get; set; }
    [DataMember] public EPrintItemType PrintItemType { get; set; }

    /// <summary>
    /// Text must not be null in any branch. A Text already at or beyond totalWidth comes back
    /// unchanged and is never truncated.
    /// </summary>
    public string Pad(int totalWidth, char paddindChar)
    {
        switch (TextAlignment)
        {
            // Center and any other alignment pad both sides, alternating and starting on the left,
            // so an odd count puts the extra character on the left. For example, "ab" padded to
            // width 5 with '-' becomes "-ab", then "-ab-", then "--ab-".
            default:
            {
                var value = Text;
                var left = true;
                while (value.Length < totalWidth)
                {
                    if (left) {
                        var c = paddindChar;
                        value = c + value;
                    }
                    else
                    {
                        var c = paddindChar;
                        value += c;
                    }

                    left = !left;
                }

                return value;
            }
            // Left alignment pads on the right and Right alignment pads on the left, using the
            // standard string methods.
            case ETextAlignment.Left:
                return Text.PadRight(totalWidth, paddindChar);
            case ETextAlignment.Right:
                return Text.PadLeft(totalWidth, paddindChar);
        }
    }
}
