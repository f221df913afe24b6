namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Un taux de TVA d'une mention de reçu.</summary>
/// <param name="Rate">Taux de TVA en pourcentage. Zéro pour un taux exonéré.</param>
/// <param name="Amount">Montant du règlement rattaché à ce taux, signé comme le règlement.</param>
/// <param name="Date">Date métier du taux, si elle est connue.</param>
/// <param name="Category">Statut explicite de la ligne quand le taux ne suffit pas à l'identifier ; null sinon.</param>
/// <param name="Nature">Nature de la mention ; null quand elle n'est pas renseignée.</param>
public sealed record FiscalPaymentRate(
    decimal Rate,
    decimal Amount,
    DateTime? Date = null,
    string? Category = null,
    string? Nature = null);
