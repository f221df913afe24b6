namespace RenriLia.Plus.Contracts.Compliance;

/// <summary>Effective French 2026/2027 invoicing reliability state.</summary>
public sealed record RfeComplianceDto(
    RfeComplianceStatus Status,
    DateTime CalculatedAtUtc,
    DateTime? PaCheckedAtUtc,
    DateTime? IdentityCheckedAtUtc,
    DateTime ReceptionRequiredFrom,
    DateTime EmissionRequiredFrom,
    IReadOnlyList<RfeControlDto> Controls);

/// <summary>One accounting or administrative check, with French and English texts.</summary>
public sealed record RfeControlDto(
    string Code,
    RfeControlSeverity Severity,
    RfeControlState State,
    string TitleFr,
    string TitleEn,
    string ReasonFr,
    string ReasonEn,
    DateTime? Deadline,
    string CorrectionPath,
    string? ObjectReference = null);

/// <summary>Date from which receiving electronic invoices is required in France.</summary>
public static class RfeObligationCalendar
{
    /// <summary>
    /// Only the reception date is held here; emission dates arrive per result in the compliance
    /// record.
    /// </summary>
    public static readonly DateTime ReceptionRequiredFrom = new(2026, 9, 1);
}
