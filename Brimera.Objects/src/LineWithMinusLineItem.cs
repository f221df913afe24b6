/*
 * Line item with a serializable Size; calling it without arguments yields Size 350, Center
 * alignment and margins of zero.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class LineWithMinusLineItem : BaseLineItem
{
    public LineWithMinusLineItem() : this( 350, ETextAlignment.Center)
    {
    }

    /// <summary>
    /// Left goes to the base constructor. The textAlignment parameter is assigned to TextAlignment
    /// after that call.
    /// </summary>
    public LineWithMinusLineItem(double size = 350,
        ETextAlignment textAlignment = ETextAlignment.Center, int marginLeft = 0,
        int marginRight = 0) : base(ETextAlignment.Left)
    {
        Size = size;
        TextAlignment = textAlignment;
        MarginLeft = marginLeft;
        MarginRight = marginRight;
    }

    [DataMember] public double Size { get; set; }
}
