/*
 * Serializable line item with quantity, name, value and percent strings plus font size and weight.
 * Each string is stored as given; the parameterless constructor leaves them null.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class QtyNameValuePercentTextLineItem : BaseLineItem
{
    public QtyNameValuePercentTextLineItem() : base(ETextAlignment.Left)
    {
    }

    /// <summary>
    /// Arguments come in the order qty, name, value, percent, so percent follows value here.
    /// Alignment and margins go to the base constructor.
    /// </summary>
    public QtyNameValuePercentTextLineItem(string qty, string name,
        string value, string percent,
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
        Percent = percent;
    }

    [DataMember] public EFontSize FontSize { get; set; }

    [DataMember] public EFontWeight FontWeight { get; set; }
    [DataMember] public string Qty { get; set; }

    [DataMember] public string Name { get; set; }

    [DataMember] public string Value { get; set; }
    [DataMember] public string Percent { get; set; }
}
