/*
 * Raw image bytes with an optional tax code and an optional decimal rate.
 */
namespace Brimera.Objects.Custom.Ai;

public class ImportMenuCardPayload
{
    public byte[] Image { get; set; }
    public string TaxCode { get; set; }
    public decimal? TaxRate { get; set; }
}
