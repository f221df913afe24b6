/*
 * Serializable line item with quantity, name and value strings plus font size and weight. The
 * strings are kept exactly as passed, with no parsing or formatting.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class QtyNameValueTextLineItem : BaseLineItem
{
    public QtyNameValueTextLineItem() : base(ETextAlignment.Left)
    {
    }

    /// <summary>
    /// Quantity comes first, unlike NameQtyValueTextLineItem whose first argument is the name.
    /// Alignment and margins are handed to the base constructor.
    /// </summary>
    public QtyNameValueTextLineItem(string qty, string name,
        string value,
        ETextAlignment textAlignment = ETextAlignment.Left,
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal,
        int marginLeft = 0,
        int marginRight = 0) : base(textAlignment, marginLeft, marginRight)
    {
        Qty = qty;
        Name = name;
        Value = value;
        FontWeight = fontWeight;
        FontSize = fontSize;
    }

    [DataMember] public EFontSize FontSize { get; set; }

    [DataMember] public EFontWeight FontWeight { get; set; }
    [DataMember] public string Qty { get; set; }

    [DataMember] public string Name { get; set; }

    [DataMember] public string Value { get; set; }
}
