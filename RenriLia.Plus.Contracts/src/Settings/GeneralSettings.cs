using RenriLia.Plus.Contracts.EReporting;

namespace RenriLia.Plus.Contracts.Settings;

/// <summary>
/// Positional record: equality and "with" copies cover every listed value. The optional values come
/// last and default to null or false, so callers that only pass the first five still build a valid
/// settings object, with both audit trails empty and the fiscal module not mandatory.
/// EReportingTrace uses the same trace shape as ElectronicInvoicingTrace, so both switches record
/// enabled and changed author and UTC time the same way.
/// </summary>
public sealed record GeneralSettingsDto(
    bool ElectronicFiscalModuleEnabled,
    GeneralEReportingSettingsDto EReporting,
    GeneralCustomerRequestsSettingsDto CustomerRequests,
    GeneralPortalCustomizationDto PortalCustomization,
    IReadOnlyList<EReportingPeriodDto> UpcomingEReportingPeriods,
    /// <summary>
    /// Piste d'audit "changé par/le" pour le flag `ElectronicFiscalModuleEnabled`.
    /// Null par défaut.
    /// </summary>
    ElectronicInvoicingTraceDto? ElectronicInvoicingTrace = null,
    /// <summary>
    /// Flag `EReportingEnabled`.
    /// </summary>
    bool EReportingEnabled = false,
    /// <summary>
    /// Piste d'audit "changé par/le" pour le flag `EReportingEnabled` (miroir de
    /// <see cref="ElectronicInvoicingTrace"/>).
    /// </summary>
    ElectronicInvoicingTraceDto? EReportingTrace = null,
    /// <summary>
    /// Mode de design du flag : true = verrou dur, false = souple.
    /// Souple par défaut.
    /// </summary>
    bool ElectronicFiscalModuleMandatory = false,
    /// <summary>
    /// Date effective d'obligation légale.
    /// </summary>
    DateTime? ElectronicInvoicingMandatoryFrom = null);

/// <summary>
/// Traçabilité du toggle ElectronicFiscalModuleEnabled : activation et dernier
/// changement, chacun avec sa date UTC et son auteur.
/// </summary>
public sealed record ElectronicInvoicingTraceDto(
    DateTime? EnabledAtUtc,
    string? EnabledBy,
    DateTime? ChangedAtUtc,
    string? ChangedBy);

/// <summary>
/// Onglet Général — sous-objet e-reporting des réglages généraux.
/// </summary>
public sealed record GeneralEReportingSettingsDto(
    ApiVatRegime VatRegime,
    DateTime ReportingStartDate,
    bool AllowOnDemandFiscalArchiveGeneration,
    int SendDaysBeforeDeadline,
    string AlertEmail,
    /// <summary>
    /// Niveau d'e-mail d'alerte, 1 par défaut.
    /// </summary>
    int EmailLevel = 1,
    /// <summary>
    /// Flag magasin caisseVatOnDebits, avec sa date.
    /// </summary>
    bool? CaisseVatOnDebits = null,
    DateTime? CaisseVatOnDebitsAt = null);
