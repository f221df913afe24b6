/*
 * Carries customer-request settings: an immediate-processing flag, three optional processing times
 * of at most five characters each, and anonymization and retention delays limited by annotations
 * to 1–10 years.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Settings;

public sealed record UpdateGeneralCustomerRequestsSettingsRequest(
    bool ImmediateProcessing,
    [property: StringLength(5)]
    string? ProcessingTime1,
    [property: StringLength(5)]
    string? ProcessingTime2,
    [property: StringLength(5)]
    string? ProcessingTime3,
    [property: Range(1, 10)]
    int AnonymizationDelayYears,
    [property: Range(1, 10)]
    int RetentionDelayYears);
