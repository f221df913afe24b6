/*
 * One invoice line: a comment flag, product name and code, and double quantity, unit price and
 * total.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Custom.GeHo;

[DataContract(
    Name = "InvoiceLine",
    Namespace = "urn:GeHoRestaurantIntf")]
public class TransferToHotelRequestInvoiceLine
{
    /// <summary>
    /// Marks a line as a comment rather than a product line; the numeric fields are still present
    /// on comment lines.
    /// </summary>
    [DataMember]
    public bool IsComment { get; set; }

    [DataMember]
    public string ProductName { get; set; }

    [DataMember]
    public string ProductCode { get; set; }

    [DataMember]
    public double Quantity { get; set; }

    /// <summary>
    /// Nothing here ties UnitPriceIT times Quantity to TotalAmountIT; the caller sets all three.
    /// </summary>
    [DataMember]
    public double UnitPriceIT { get; set; }

    [DataMember]
    public double TotalAmountIT { get; set; }

    [DataMember]
    public string VATCode { get; set; }

    [DataMember]
    public double VATRate { get; set; }
}
