/*
 * Contract named SendPOSResult whose Request member starts as a fresh, non-null content object.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "SendPOSResult",
    Namespace = "urn:GeHoRestaurantIntf-IGeHoRestaurant")]
public class SendPOSResultRequest
{
    [DataMember]
    public SendPosResultRequestContent Request { get; set; } =
        new SendPosResultRequestContent();
}
