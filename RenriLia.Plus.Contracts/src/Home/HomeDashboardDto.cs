/*
 * Immutable record bundling what a home dashboard shows for one store: identity details, request
 * and e-reporting counts, missing fiscal archives, Pa provider state and last backup freshness.
 */
using System;
using RenriLia.Plus.Contracts.Pa;

namespace RenriLia.Plus.Contracts.Home;

/// <summary>
/// Parameters after PaStatus have defaults, so callers may omit them: PaEnvironment becomes
/// Production, flags false, and timestamps and Pa journey strings null.
/// </summary>
public sealed record HomeDashboardDto(
    string StoreName,
    string CompanyName,
    string StoreAddress,
    string StoreSiret,
    string StoreVat,
    bool ElectronicFiscalModuleEnabled,
    int PendingRequestsCount,
    int FailedRequestsCount,
    int ProcessedRequestsThisMonthCount,
    int EReportingSentThisMonthCount,
    int ExpectedEReportingCount,
    string EReportingFrequency,
    int MissingFiscalArchivesCount,
    string PaProvider,
    PaStatus PaStatus,
    PaEnvironment PaEnvironment = PaEnvironment.Production,
    bool EReportingAlertEmailMissing = false,
    string? PaJourneyStatus = null,
    string? PaExchangeDirection = null,
    DateTime? PaJourneyCheckedAtUtc = null,
    bool EReportingEnabled = false,
    DateTime? LastBackupSuccessUtc = null,
    bool LastBackupIsStale = false);
