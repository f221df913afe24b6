/*
 * Records describing e-reporting data: a dated confirmation, tied to a SIREN, that a period may go
 * ahead with listed archives missing, plus a rule for when that confirmation still applies, and a
 * dashboard record that bundles settings, periods, submissions, archive requirements and
 * confirmations.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.EReporting;

public sealed record EReportingIncompleteConfirmationDto(
    DateTime Start,
    DateTime End,
    string Siren,
    string ConfirmedBy,
    DateTime ConfirmedAtUtc,
    IReadOnlyList<string> MissingArchives,
    DateTime? ExpiresAtUtc = null,
    DateTime? InvalidatedAtUtc = null)
{
    /// <summary>
    /// True only while the confirmation is signed, not future-dated, not invalidated, and not yet
    /// expired, with expiry at most 7 days after confirmation; archive lists are compared sorted by
    /// ordinal, so ["B","A"] matches ["A","B"] but not ["A","A","B"].
    /// </summary>
    public bool Covers(string siren, IReadOnlyList<string> missing)
        => Siren == siren && !string.IsNullOrWhiteSpace(ConfirmedBy) && ConfirmedAtUtc != default
            && ConfirmedAtUtc <= DateTime.UtcNow && InvalidatedAtUtc is null
            && ExpiresAtUtc is not null && ExpiresAtUtc > DateTime.UtcNow
            && ExpiresAtUtc <= ConfirmedAtUtc.AddDays(7)
            && MissingArchives is not null && MissingArchives.Order(StringComparer.Ordinal).SequenceEqual(missing.Order(StringComparer.Ordinal), StringComparer.Ordinal);
}

/// <summary>
/// The trailing parameters are optional: without arguments there is no configuration error and no
/// confirmations list (null, not empty), and both feature flags are true.
/// </summary>
public sealed record EReportingDashboardDto(
    bool IsElectronicFiscalModuleEnabled,
    EReportingSettingsDto Settings,
    IReadOnlyList<EReportingPeriodDto> UpcomingPeriods,
    IReadOnlyList<EReportingSubmissionDto> Submissions,
    IReadOnlyList<EReportingArchiveRequirementDto> ArchiveRequirements,
    IReadOnlyList<EReportingArchiveRequirementGroupDto> ArchiveRequirementGroups,
    IReadOnlyList<string> DeclaredTerminals,
    string? ConfigurationError = null,
    IReadOnlyList<EReportingIncompleteConfirmationDto>? IncompleteConfirmations = null,
    bool IsEReportingEnabled = true,
    bool DepositEnabled = true);
