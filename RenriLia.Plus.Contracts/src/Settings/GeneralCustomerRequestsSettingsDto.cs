/*
 * Immutable positional record holding customer-request settings: processing flag and times, delays
 * in years, Cgv and Rgpd texts with integer versions, and a UTC publication timestamp.
 */
namespace RenriLia.Plus.Contracts.Settings;

public sealed record GeneralCustomerRequestsSettingsDto(
    bool ImmediateProcessing,
    string ProcessingTime1,
    string ProcessingTime2,
    string ProcessingTime3,
    int AnonymizationDelayYears,
    int RetentionDelayYears,
    string Cgv,
    string Rgpd,
    int CgvVersion,
    int RgpdVersion,
    DateTime LegalPublishedAtUtc);
