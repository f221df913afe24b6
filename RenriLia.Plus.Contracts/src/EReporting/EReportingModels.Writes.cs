/*
 * Immutable records carry one day's manual invoices, settlements and purchases, plus requests to
 * save or delete one purchase or invoice for an expected date.
 */
namespace RenriLia.Plus.Contracts.EReporting;

public sealed record EReportingManualInvoiceDayDto(DateTime Date, IReadOnlyList<EReportingManualInvoiceDto> Invoices, IReadOnlyList<EReportingManualSettlementDto> Settlements)
{
    /// <summary>
    /// Set outside the constructor, so a caller that omits it gets an empty list instead of null.
    /// </summary>
    public IReadOnlyList<EReportingManualPurchaseDto> Purchases { get; init; } = [];
}

public sealed record SaveEReportingPurchaseRequestDto(
    DateTime ExpectedDate,
    Guid? Id,
    string? Number,
    string SupplierName,
    string? Country,
    string? VatNumber,
    string Nature,
    decimal BaseHt);

public sealed record DeleteEReportingPurchaseRequestDto(DateTime ExpectedDate, Guid Id);

public sealed record SaveEReportingInvoiceRequestDto(
    DateTime ExpectedDate,
    string? Number,
    string CustomerName,
    string? Country,
    string? VatNumber,
    IReadOnlyList<EReportingInvoiceRateDto> Lines,
    bool IsNew);

/// <summary>
/// Unlike purchase deletion, which takes a Guid, an invoice is identified here by its Number
/// string.
/// </summary>
public sealed record DeleteEReportingInvoiceRequestDto(DateTime ExpectedDate, string Number);
