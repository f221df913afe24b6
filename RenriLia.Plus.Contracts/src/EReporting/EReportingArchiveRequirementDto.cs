namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Transient DTO representing the requirement to have an archive for a specific period.
/// </summary>
/// <param name="ReportingPeriod">The period associated with the requirement.</param>
/// <param name="ExpectedDate">The date when the archive should have been generated.</param>
/// <param name="MachineName">The machine identifier.</param>
/// <param name="Archive">The generated archive (null if missing).</param>
/// <param name="Correction">The associated correction, if any.</param>
public sealed record EReportingArchiveRequirementDto(
    EReportingPeriodDto ReportingPeriod,
    DateTime ExpectedDate,
    string MachineName,
    EReportingFiscalArchiveDto? Archive,
    EReportingCorrectionDto? Correction = null
);
