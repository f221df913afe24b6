namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// Règles métier locales de l'e-reporting des achats.
/// </summary>
public static class EReportingPurchaseRules
{
    /// <summary>
    /// Date de début de l'obligation pour les factures fournisseurs (1er septembre 2027).
    /// </summary>
    public static readonly DateTime ObligationStart = new(2027, 9, 1);
}
