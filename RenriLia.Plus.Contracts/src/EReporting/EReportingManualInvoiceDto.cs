/*
 * Carries one manually entered invoice for reading: its number, customer details, one line per VAT
 * rate, and optional audit fields that default to null. TotalHt and TotalVat are not stored but
 * summed from Lines on every read, so a with-expression that replaces Lines gives totals that
 * match the new lines. Deconstruct returns only the seven stored values, without the totals.
 */
namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// DTO de lecture d'une facture « papier » saisie manuellement par taux de TVA.
/// Multi-ligne : une facture peut mêler plusieurs taux, d'où une ligne par taux
/// plutôt qu'une ligne unique.
/// </summary>
public sealed record EReportingManualInvoiceDto
{
    public string Number { get; init; }

    public string CustomerName { get; init; }

    public string Country { get; init; }

    public string VatNumber { get; init; }

    public IReadOnlyList<EReportingInvoiceRateDto> Lines { get; init; }

    public string UpdatedBy { get; init; }

    public DateTime? UpdatedAtUtc { get; init; }

    /// <summary>
    /// Example: lines with BaseHt 100 and 50 give 150, and an empty list gives 0. A null Lines
    /// makes Sum throw ArgumentNullException. TotalVat below follows the same rule on Vat.
    /// </summary>
    public decimal TotalHt => Lines.Sum(line => line.BaseHt);

    public decimal TotalVat => Lines.Sum(line => line.Vat);

    public EReportingManualInvoiceDto(string Number, string CustomerName, string Country, string VatNumber, IReadOnlyList<EReportingInvoiceRateDto> Lines, string UpdatedBy = null, DateTime? UpdatedAtUtc = null)
    {
        this.Number = Number;
        this.CustomerName = CustomerName;
        this.Country = Country;
        this.VatNumber = VatNumber;
        this.Lines = Lines;
        this.UpdatedBy = UpdatedBy;
        this.UpdatedAtUtc = UpdatedAtUtc;
    }

    public void Deconstruct(out string Number, out string CustomerName, out string Country, out string VatNumber, out IReadOnlyList<EReportingInvoiceRateDto> Lines, out string UpdatedBy, out DateTime? UpdatedAtUtc)
    {
        Number = this.Number;
        CustomerName = this.CustomerName;
        Country = this.Country;
        VatNumber = this.VatNumber;
        Lines = this.Lines;
        UpdatedBy = this.UpdatedBy;
        UpdatedAtUtc = this.UpdatedAtUtc;
    }
}
