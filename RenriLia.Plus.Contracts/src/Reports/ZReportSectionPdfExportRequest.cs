/*
 * Pairs a Z report query with the index of one section to export as PDF.
 */
namespace RenriLia.Plus.Contracts.Reports;

public sealed record ZReportSectionPdfExportRequest(
    ZReportRequestDto ReportRequest,
    int SectionIndex);
