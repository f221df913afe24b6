using System.Text.Json;



namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// Déclaration d'une valeur de paiement selon le moyen (espèces, ticket resto, CB, etc.) issue du décompte de caisse.
/// </summary>
/// <param name="Code">Code du moyen de paiement.</param>
/// <param name="Label">Libellé du moyen de paiement.</param>
/// <param name="Declared">Montant déclaré dans la clôture.</param>
/// <param name="Reported">Montant reporté selon la clôture de Z.</param>
public sealed record DeclaredPayment(string Code, string Label, decimal Declared, decimal Reported)
{
    /// <summary>
    /// Écart entre le montant déclaré et le report calculé.
    /// </summary>
    public decimal Gap => Declared - Reported;
}

/// <summary>
/// Ligne récapitulative de TVA : base HT, TVA et TTC pour un taux donné.
/// </summary>
/// <param name="Rate">Taux de TVA.</param>
/// <param name="Code">Code comptable de la TVA.</param>
/// <param name="BaseHt">Base hors taxes.</param>
/// <param name="Vat">Montant de TVA.</param>
/// <param name="Ttc">Montant toutes taxes comprises.</param>
public sealed record VatLine(decimal Rate, string Code, decimal BaseHt, decimal Vat, decimal Ttc);

/// <summary>
/// Montant encaissé par heure de vente (ventilation horaire).
/// </summary>
/// <param name="Hour">Heure (0-23) de la vente.</param>
/// <param name="Ttc">Montant TTC encaissé sur cette heure.</param>
/// <param name="Tickets">Nombre de tickets enregistrés sur cette heure.</param>
public sealed record HourAmount(int Hour, decimal Ttc, int Tickets);

/// <summary>
/// Montant encaissé par zone de service (ventilation par zone).
/// </summary>
/// <param name="Area">Nom de la zone de service.</param>
/// <param name="Ttc">Montant TTC encaissé sur cette zone.</param>
/// <param name="Tickets">Nombre de tickets ouverts sur cette zone.</param>
/// <param name="Guests">Nombre de couverts enregistrés sur cette zone.</param>
public sealed record AreaAmount(string Area, decimal Ttc, int Tickets, int Guests);

/// <summary>
/// Montant encaissé et pourboires pour un utilisateur (serveur).
/// </summary>
/// <param name="Login">Nom d'utilisateur.</param>
/// <param name="Collected">Montant TTC encaissé par l'utilisateur.</param>
/// <param name="Tips">Montant des pourboires perçus par l'utilisateur.</param>
public sealed record UserAmount(string Login, decimal Collected, decimal Tips);

/// <summary>
/// Quantité et montant TTC d'un produit du catalogue sur une période.
/// </summary>
/// <param name="ProductId">Identifiant du produit du catalogue.</param>
/// <param name="Label">Libellé du produit.</param>
/// <param name="Quantity">Quantité vendue sur la période.</param>
/// <param name="Ttc">Montant TTC encaissé pour ce produit sur la période.</param>
public sealed record ProductAmount(string ProductId, string Label, decimal Quantity, decimal Ttc)
{
    /// <summary>
    /// Nom du site d'origine du catalogue.
    /// </summary>
    public string SiteName { get; init; }
}
