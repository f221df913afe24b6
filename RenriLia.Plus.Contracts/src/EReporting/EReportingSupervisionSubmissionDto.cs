/*
 * Carries one e-reporting flow submission for a period, with its status, lateness and any error
 * message.
 */
namespace RenriLia.Plus.Contracts.EReporting;

public sealed record EReportingSupervisionSubmissionDto(
    string FlowType,
    DateTime PeriodStart,
    DateTime PeriodEnd,
    string Status,
    string TransmissionType,
    bool IsLate,
    DateTime? SubmittedAt,
    string? ErrorMessage);
