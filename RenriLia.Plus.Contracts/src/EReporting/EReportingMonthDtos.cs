/*
 * Declares immutable record DTOs for e-reporting month data: requests to save or delete a
 * settlement, the warnings returned by a manual save, and a preview bundling generated XML with
 * its checks and totals.
 */
namespace RenriLia.Plus.Contracts.EReporting;

public sealed record SaveEReportingSettlementRequestDto(
    DateTime ExpectedDate,
    string InvoiceNumber,
    DateTime InvoiceIssueDate,
    IReadOnlyList<EReportingSettlementRateDto> Lines);

/// <summary>
/// Carries only the expected date and invoice number, without the rate lines the save request
/// sends.
/// </summary>
public sealed record DeleteEReportingSettlementRequestDto(
    DateTime ExpectedDate,
    string InvoiceNumber);

public sealed record EReportingManualSaveResultDto(
    IReadOnlyList<string> Warnings);

/// <summary>
/// Error is the only optional member and defaults to null when omitted.
/// </summary>
public sealed record EReportingPreviewDto(
    DateTime PeriodStart,
    DateTime PeriodEnd,
    DateTime DeadlineDate,
    string TransmissionType,
    string Xml,
    IReadOnlyList<string> MissingArchives,
    IReadOnlyList<string> XsdErrors,
    IReadOnlyList<EReportingPreviewArchiveCheck> ArchiveChecks,
    IReadOnlyList<EReportingPreviewDay> Days,
    EReportingPreviewTotals Totals,
    string? Error = null);
