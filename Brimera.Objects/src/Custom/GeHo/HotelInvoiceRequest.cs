/*
 * Contract named GetHotelInvoices wrapping one Request member. That member is null until assigned.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "GetHotelInvoices",
    Namespace = "urn:GeHoRestaurantIntf-IGeHoRestaurant")]
public class HotelInvoiceRequest
{
    [DataMember]
    public HotelInvoiceRequestContent Request { get; set; }
}
