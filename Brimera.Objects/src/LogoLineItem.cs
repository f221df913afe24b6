/*
 * Serializable line item with no data of its own; the base gets left alignment.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class LogoLineItem : BaseLineItem
{
    public LogoLineItem() : base(ETextAlignment.Left)
    {
    }
}
