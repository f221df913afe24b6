/*
 * Serializable line item with name, quantity and value strings plus font size and weight. The
 * strings are stored as given, with no parsing of quantity or value.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class NameQtyValueTextLineItem : BaseLineItem
{
    public NameQtyValueTextLineItem() : base(ETextAlignment.Left)
    {
    }

    /// <summary>
    /// Arguments come in the order name, qty, value, unlike the qty-first QtyNameValueTextLineItem.
    /// Alignment and margins go to the base constructor.
    /// </summary>
    public NameQtyValueTextLineItem(string name, string qty,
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
