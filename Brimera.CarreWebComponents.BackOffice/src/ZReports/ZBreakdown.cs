using System.Collections.Generic;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Ventilation d'une journee au moment de la cloture&nbsp;: totaux, puis une section
/// par dimension (caisse, type de vente, vendeur, categorie, produit, zone...).
/// </summary>
/// <param name="Tickets">Nombre de tickets.</param>
/// <param name="Guests">Nombre de couverts.</param>
/// <param name="Ttc">Ventes TTC.</param>
/// <param name="Ht">Ventes HT.</param>
/// <param name="Vat">TVA collectee.</param>
/// <param name="Machines">Ventilation par caisse.</param>
/// <param name="SalesTypes">Ventilation par type de vente.</param>
/// <param name="Sellers">Ventilation par vendeur.</param>
/// <param name="Categories">Ventilation par categorie de produit.</param>
/// <param name="Products">Ventilation par produit.</param>
/// <param name="Areas">Ventilation par zone.</param>
/// <param name="SalesPerHour">Ventes par heure du jour.</param>
/// <param name="TicketsPerHour">Nombre de tickets par heure du jour.</param>
/// <param name="Discounts">Remises accordees.</param>
/// <param name="Offered">Produits offerts.</param>
/// <param name="Negative">Montants negatifs.</param>
/// <param name="Cancelled">Tickets annules.</param>
/// <param name="CancelledLines">Lignes annulees.</param>
/// <param name="Lost">Articles perdus.</param>
/// <param name="Margin">Marge de la journee.</param>
public sealed record ZBreakdown(
    int Tickets,
    int Guests,
    decimal Ttc,
    decimal Ht,
    decimal Vat,
    IReadOnlyList<ZRow> Machines,
    IReadOnlyList<ZRow> SalesTypes,
    IReadOnlyList<ZRow> Sellers,
    IReadOnlyList<ZRow> Categories,
    IReadOnlyList<ZRow> Products,
    IReadOnlyList<ZRow> Areas,
    IReadOnlyList<ZRow> SalesPerHour,
    IReadOnlyList<ZRow> TicketsPerHour,
    ZRow Discounts,
    ZRow Offered,
    ZRow Negative,
    ZRow Cancelled,
    ZRow CancelledLines,
    ZRow Lost,
    ZMargin Margin);

/// <summary>
/// Marge de la journee.
/// </summary>
/// <param name="Margin">Montant de la marge.</param>
/// <param name="Ht">Ventes HT correspondantes.</param>
/// <param name="HasCost">
/// Vrai si la marge est renseignee.
/// </param>
public sealed record ZMargin(decimal Margin, decimal Ht, bool HasCost)
{
    /// <summary>
    /// Taux de marge (en %) ou <see langword="null"/> si aucun cout n'est connu ou si
    /// les ventes du perimetre sont nulles (division impossible).
    /// </summary>
    public decimal? Rate => HasCost && Ht != 0 ? Margin / Ht * 100m : null;
}
