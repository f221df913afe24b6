/*
 * Request content with a date and POS given as strings, plus line and payment sequences. Both
 * sequences are null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "Request",
    Namespace = "urn:GeHoRestaurantIntf")]
public class SendPosResultRequestContent
{
    [DataMember]
    public string Date { get; set; }

    [DataMember]
    public string Pos { get; set; }

    [DataMember]
    public IEnumerable<CADesc> CA { get; set; }

    [DataMember]
    public IEnumerable<PaymentDesc> Payments { get; set; }
}
