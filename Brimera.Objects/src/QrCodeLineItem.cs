/*
 * Serializable line item holding text for a QR code; there is no parameterless constructor.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class QrCodeLineItem : BaseLineItem
{
    public QrCodeLineItem(string text) : base(ETextAlignment.Left)
    {
        Text = text;
    }

    [DataMember] public string Text { get; set; }
}
