/*
 * Line item that holds a serializable Size; the parameterless constructor gives Size 350, centered
 * alignment and zero margins.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class LineWithEqualsLineItem : BaseLineItem
{
    public LineWithEqualsLineItem() : this( 350, ETextAlignment.Center)
    {
    }

    /// <summary>
    /// The base constructor receives Left. TextAlignment is then assigned from the parameter, after
    /// the base runs.
    /// </summary>
    public LineWithEqualsLineItem(double size = 350,
        ETextAlignment textAlignment = ETextAlignment.Center,
        int marginLeft = 0, int marginRight = 0) : base(ETextAlignment.Left)
    {
        Size = size;
        TextAlignment = textAlignment;
        MarginLeft = marginLeft;
        MarginRight = marginRight;
    }

    [DataMember] public double Size { get; set; }
}
