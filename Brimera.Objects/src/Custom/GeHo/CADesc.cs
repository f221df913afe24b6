/*
 * Data-contract line with a name, an integer code, two decimal amounts, a VAT code and a double
 * VAT rate.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

/// <summary>
/// The contract name and namespace set the XML element identity. Each member is serialized under
/// its property name, so renaming a property changes the wire format.
/// </summary>
[DataContract(
       Name = "CADesc",
       Namespace = "urn:GeHoRestaurantIntf")]
public class CADesc
{
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public int Code { get; set; }

    [DataMember]
    public decimal AmountIT { get; set; }

    [DataMember]
    public decimal AmountET { get; set; }

    [DataMember]
    public string VATCode { get; set; }

    [DataMember]
    public double VATRate { get; set; }
}
