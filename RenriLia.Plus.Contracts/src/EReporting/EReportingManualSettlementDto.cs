/*
 * Describes a manual settlement tied to an invoice by its number and issue date, with one TTC
 * amount per VAT rate and optional audit fields. TotalTtc is derived from the lines on each read
 * rather than stored. Deconstruct returns only the five stored values, not the total.
 */
namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// DTO de lecture d'un encaissement manuel.
/// Multi-ligne pour la même raison que <see cref="EReportingManualInvoiceDto"/>.
/// </summary>
public sealed record EReportingManualSettlementDto
{
    public string InvoiceNumber { get; init; }

    public DateTime InvoiceIssueDate { get; init; }

    public IReadOnlyList<EReportingSettlementRateDto> Lines { get; init; }

    public string UpdatedBy { get; init; }

    public DateTime? UpdatedAtUtc { get; init; }

    /// <summary>
    /// Example: lines at rates 20 and 5.5 with Ttc 120 and 10.55 give 130.55. An empty list gives
    /// 0, and a null Lines throws from Sum.
    /// </summary>
    public decimal TotalTtc => Lines.Sum(line => line.Ttc);

    public EReportingManualSettlementDto(string InvoiceNumber, DateTime InvoiceIssueDate, IReadOnlyList<EReportingSettlementRateDto> Lines, string UpdatedBy = null, DateTime? UpdatedAtUtc = null)
    {
        this.InvoiceNumber = InvoiceNumber;
        this.InvoiceIssueDate = InvoiceIssueDate;
        this.Lines = Lines;
        this.UpdatedBy = UpdatedBy;
        this.UpdatedAtUtc = UpdatedAtUtc;
    }

    public void Deconstruct(out string InvoiceNumber, out DateTime InvoiceIssueDate, out IReadOnlyList<EReportingSettlementRateDto> Lines, out string UpdatedBy, out DateTime? UpdatedAtUtc)
    {
        InvoiceNumber = this.InvoiceNumber;
        InvoiceIssueDate = this.InvoiceIssueDate;
        Lines = this.Lines;
        UpdatedBy = this.UpdatedBy;
        UpdatedAtUtc = this.UpdatedAtUtc;
    }
}
