/*
 * Serializable line item holding a name, a separator string and a value, with font size and
 * weight. The parameterless constructor leaves all three strings null.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class NameValueTextLineItem : BaseLineItem
{
    public NameValueTextLineItem() : base(ETextAlignment.Left)
    {
    }

    /// <summary>
    /// Arguments come in the order name, separator, value. Alignment and margins go to the base
    /// constructor, and both fonts default to Normal.
    /// </summary>
    public NameValueTextLineItem(string name, string separator, string value,
        ETextAlignment textAlignment = ETextAlignment.Left,
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal,
        int marginLeft = 0,
        int marginRight = 0)
        : base(textAlignment, marginLeft, marginRight)
    {
        Name = name;
        Value = value;
        Separator = separator;
        FontWeight = fontWeight;
        FontSize = fontSize;
    }

    [DataMember] public EFontSize FontSize { get; set; }

    [DataMember] public EFontWeight FontWeight { get; set; }

    [DataMember] public string Name { get; set; }
    [DataMember] public string Separator { get; set; }
    [DataMember] public string Value { get; set; }
}
