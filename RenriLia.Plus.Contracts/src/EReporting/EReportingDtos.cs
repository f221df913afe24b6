using RenriLia.Plus.Contracts.Settings;

namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Paramètres e-Reporting côté transport.
/// </summary>
/// <remarks>
/// <c>EReportingFrequency</c> y est représenté par une string (ex : <c>"Trimestriel"</c>) pour ne pas
/// dépendre du domaine.
/// </remarks>
public sealed record EReportingSettingsDto(
    ApiVatRegime VatRegime,
    string Frequency,
    DateTime? ReportingStartDate,
    bool AllowOnDemandFiscalArchiveGeneration,
    int ForcedDepositDelayDays = 0,
    bool ForcedDepositEnabled = true,
    bool ServicesDueOnReceipt = false,
    bool? CaisseVatOnDebits = null,
    DateTime? CaisseVatOnDebitsAt = null);

/// <summary>
/// Période de reporting résolue, exposée sous forme de transport.
/// </summary>
public sealed record EReportingPeriodDto(
    DateTime Start,
    DateTime End,
    DateTime SendDate,
    DateTime DeadlineDate);

/// <summary>
/// XML produit pour un besoin e-Reporting. <see cref="Content"/> est livré en bytes
/// pour rester transport-friendly.
/// </summary>
public sealed record EReportingXmlFile(
    byte[] Content,
    string FileName,
    string Sha256);
