namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Ligne instantanée par taux (jour, via UC6) : repas/VAT depuis le snapshot.
/// Vat = Ttc − ExcludingTax (Python).
/// </summary>
public sealed record EReportingDayViewLineDto(
    string Category,
    decimal Rate,
    decimal ExcludingTax,
    decimal Vat,
    decimal Ttc);
