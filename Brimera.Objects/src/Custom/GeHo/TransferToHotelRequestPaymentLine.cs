/*
 * Payment line with a name, an integer code and a double amount. It is serialized under the
 * contract name InvoicePayment.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "InvoicePayment",
    Namespace = "urn:GeHoRestaurantIntf")]
public class TransferToHotelRequestPaymentLine
{
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public int Code { get; set; }

    [DataMember]
    public double Amount { get; set; }
}
