/*
 * Transfer request content made of a header, invoice lines and payment lines. The header starts as
 * a new object and both sequences start as empty arrays, so a fresh instance serializes with no
 * null members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "Request",
    Namespace = "urn:GeHoRestaurantIntf")]
public class TransferToHotelRequestContent
{
    [DataMember]
    public TransferToHotelRequestHeader Header { get; set; } =
        new TransferToHotelRequestHeader();

    [DataMember]
    public IEnumerable<TransferToHotelRequestInvoiceLine> Lines { get; set; } =
        new TransferToHotelRequestInvoiceLine[0];

    [DataMember]
    public IEnumerable<TransferToHotelRequestPaymentLine> Payments { get; set; } =
        new TransferToHotelRequestPaymentLine[0];
}
