/*
 * Data-contract payment entry with a name, an integer code and a decimal amount.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
       Name = "PaymentDesc",
       Namespace = "urn:GeHoRestaurantIntf")]
public class PaymentDesc
{
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public int Code { get; set; }

    [DataMember]
    public decimal Amount { get; set; }
}
