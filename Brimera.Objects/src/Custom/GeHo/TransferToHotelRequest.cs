/*
 * Contract named TransferToHotel whose Request starts as a new content object, so it is never null
 * by default.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "TransferToHotel",
    Namespace = "urn:GeHoRestaurantIntf-IGeHoRestaurant")]
public class TransferToHotelRequest
{
    [DataMember]
    public TransferToHotelRequestContent Request { get; set; } =
        new TransferToHotelRequestContent();
}
