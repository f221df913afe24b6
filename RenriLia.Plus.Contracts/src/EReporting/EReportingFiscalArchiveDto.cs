namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Read-only DTO representing a fiscal archive in an e-reporting period.
/// Includes the generated archive content and optional pre-aggregated data.
/// </summary>
/// <param name="Id">Archive unique identifier</param>
/// <param name="PosMachineName">Machine that generated the archive</param>
/// <param name="BrimeraCode">Official storekeeper code</param>
/// <param name="BusinessEntityName">Taxpayer registered business name</param>
/// <param name="PeriodNumber">Period number</param>
/// <param name="BeginDate">Archive start date</param>
/// <param name="EndDate">Archive end date</param>
/// <param name="ReportingDate">Filing date</param>
/// <param name="Signature">Unique signature/hash of the archive</param>
/// <param name="PeriodType">Period type</param>
/// <param name="IsActive">Whether this archive is active</param>
/// <param name="Version">Archive version number</param>
/// <param name="Data">Archive content</param>
/// <param name="AggregatedData">Optional JSON with aggregated totals</param>
/// <param name="EReportingStatus">Filing status</param>
/// <param name="CreatedAt">Archive creation timestamp</param>
/// <param name="IsMarkedForDeletion">Soft delete flag</param>
/// <param name="DeletionMarkedAt">Soft delete timestamp</param>
/// <param name="FileName">Generated filename</param>
/// <param name="SizeInBytes">Archive size</param>
/// <param name="TotalTtc">Total amount including tax</param>
/// <param name="TotalHt">Total amount excluding tax</param>
/// <param name="TotalVat">Total VAT amount</param>
/// <param name="TicketCount">Number of sales tickets</param>
/// <param name="NoteCount">Number of sales notes</param>
/// <param name="ProofCount">Number of proformas</param>
/// <param name="BillCount">Number of supplier invoices</param>
public sealed record EReportingFiscalArchiveDto(
    Guid Id,
    string PosMachineName,
    string BrimeraCode,
    string BusinessEntityName,
    string PeriodNumber,
    DateTime BeginDate,
    DateTime EndDate,
    DateTime ReportingDate,
    string Signature,
    string PeriodType,
    bool IsActive,
    int Version,
    string Data,
    string AggregatedData,
    string EReportingStatus,
    DateTime CreatedAt,
    bool IsMarkedForDeletion,
    DateTime? DeletionMarkedAt,
    string FileName,
    int? SizeInBytes,
    decimal? TotalTtc,
    decimal? TotalHt,
    decimal? TotalVat,
    int? TicketCount,
    int? NoteCount,
    int? ProofCount,
    int? BillCount
)
{
    /// <summary>
    /// Whether the Reporting Date can no longer be changed (already filed or accepted).
    /// </summary>
    public bool IsReportingDateLocked =>
        EReportingStatus == "Submitted"
        || EReportingStatus == "Accepted";
}
