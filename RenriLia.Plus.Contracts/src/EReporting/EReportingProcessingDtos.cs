/*
 * Immutable records carrying e-reporting processing data: archive requirements grouped by period,
 * requests to process or rectify a period, and the counted outcome.
 */
namespace RenriLia.Plus.Contracts.EReporting;

public sealed record EReportingArchiveRequirementGroupDto(
    DateTime Start,
    DateTime End,
    DateTime SendDate,
    DateTime DeadlineDate,
    string MachineName,
    IReadOnlyList<EReportingArchiveRequirementDto> Requirements);

/// <summary>
/// Both period bounds are nullable here, unlike in the rectify request.
/// </summary>
public sealed record ProcessEReportingRequestDto(
    DateTime? StartDate,
    DateTime? EndDate,
    bool ConfirmIncomplete = false,
    IReadOnlyList<string>? ExpectedMissingArchives = null);

public sealed record RectifyEReportingPeriodRequestDto(
    DateTime StartDate,
    DateTime EndDate,
    bool ConfirmIncomplete = false,
    IReadOnlyList<string>? ExpectedMissingArchives = null);

/// <summary>
/// Pairs the outcome counts with a list of error messages.
/// </summary>
public sealed record ProcessEReportingResultDto(
    int SubmissionsCreated,
    int ArchivesMarked,
    int PeriodsSkipped,
    int IncompletePeriods,
    int MissingArchives,
    IReadOnlyList<string> Errors);
