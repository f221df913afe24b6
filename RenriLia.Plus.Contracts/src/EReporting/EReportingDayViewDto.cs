namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Vue d'exploitation d'un jour (spec §9.3) — calcul NON figé.
/// </summary>
public sealed record EReportingDayViewDto(
    DateTime Day,
    /// <summary>Sources de vente : ["INSTANTANE"], ["ARCHIVE"] ou les deux.</summary>
    IReadOnlyList<string> Sources,
    bool HasManualDeclaration,
    IReadOnlyList<EReportingDayViewLineDto> Sales,
    IReadOnlyList<EReportingManualCategoryCountDto> Counts,
    IReadOnlyList<EReportingManualPaymentLineDto> Payments,
    bool TicketsFallback,
    /// <summary>Correction active sur la cible (Python <c>correction</c>), ou null.</summary>
    EReportingCorrectionDto? Correction = null,
    /// <summary>TOTO Python <c>build_day_view(is_closed=True)</c> : ventes depuis Z_DATA reconstruit (mêmes champs que <see cref="Sales"/>).</summary>
    IReadOnlyList<EReportingDayViewLineDto>? ZSales = null,
    IReadOnlyList<EReportingManualCategoryCountDto>? ZCounts = null,
    IReadOnlyList<EReportingManualPaymentLineDto>? ZPayments = null,
    /// <summary>TOTO Python : true si archive_summary trouvé (clos) ; sinon H3 sur la vue flag.</summary>
    bool HasArchive = false);
