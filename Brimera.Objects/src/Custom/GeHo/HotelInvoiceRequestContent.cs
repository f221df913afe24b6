/*
 * Request content holding a room number and a customer name as data members.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "Request",
    Namespace = "urn:GeHoRestaurantIntf")]
public class HotelInvoiceRequestContent
{
    [DataMember]
    public string RoomNo { get; set; }

    [DataMember]
    public string CustomerName { get; set; }
}
