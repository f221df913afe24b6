namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Une ligne de la répartition TVA d'une archive fiscale.
/// </summary>
public sealed record FiscalVatLine(
    decimal Rate,
    decimal BaseHt,
    decimal Amount,
    decimal Ttc);
