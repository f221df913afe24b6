/*
 * Serializable line item without fields; its constructor passes left alignment to the base.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class PartialCutLineItem : BaseLineItem
{
    public PartialCutLineItem() : base(ETextAlignment.Left)
    {
    }
}
