using System.Linq;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>Une recherche produit résolue.</summary>
public sealed record FoundProduct(string Id, string Name, decimal Price, bool Active, string Category, decimal? Stock, decimal? TaxRate);

/// <summary>Un appareil du plan de charge retrouvé.</summary>
public sealed record FoundMachine(string Name, string DeviceType, string Area);

/// <summary>Un taux de TVA du magasin.</summary>
public sealed record TaxRate(string Id, string Name, decimal Rate);

/// <summary>État du quota de l'assistant (pour les points d'entrée qui l'affichent : tuile d'accueil, rail).</summary>
/// <remarks>Limit à 0 = illimité.</remarks>
public sealed record LlmQuota(int Used, int Limit)
{
    /// <summary>
    /// Clamped at zero so an overshoot never shows a negative count: Used 7, Limit 5 gives 0, not
    /// -2.
    /// </summary>
    public int Left => System.Math.Max(0, Limit - Used);

    /// <summary>
    /// Limit 0 means unlimited, so it is never exhausted. With Limit 5 and Used 7, Exhausted is
    /// true and Left is 0.
    /// </summary>
    public bool Exhausted => Limit > 0 && Used >= Limit;

    /// <summary>
    /// The plural only applies above one left, so 0 and 1 use the singular "restante". With Limit 0
    /// the text is always "sans limite".
    /// </summary>
    public string Remaining(bool establishment = false) =>
        Limit > 0
            ? $"{Left} sur {Limit} question{(Left > 1 ? "s restantes" : " restante")} cette semaine"
              + (establishment ? " (plafond de l'établissement)" : "")
            : "sans limite";
}

/// <summary>Consommation d'un même compte sur la semaine (page compteur des demandes).</summary>
public sealed record LlmUserWeek(string User, int Count);

/// <summary>Fiche magasin pour le ticket imprimé.</summary>
/// <remarks>Les montants d'un ticket sont libellés avec la devise du magasin.</remarks>
public sealed record MerchantCard(string Name, string Address1, string Address2, string PostalCode, string City,
    string Country, string Siret, string CurrencyCode = "EUR")
{
    /// <summary>"12 rue des Lilas, 75011 Paris, France".</summary>
    public string OneLineAddress => string.Join(", ", new[] { string.Join(" ", new[] { Address1, Address2 }
        .Where(m => m.Length > 0)), string.Join(" ", new[] { PostalCode, City }
        .Where(m => m.Length > 0)), Country }.Where(m => m.Length > 0));

    /// <summary>"Mon Carré · Paris" ou le nom seul.</summary>
    public string NameAndCity => City.Length > 0 && Name.Length > 0 ? Name + " · " + City : Name;

    /// <summary>
    /// Empty only when both the name and every address part are empty; the currency and Siret are
    /// not checked, so a card with only a Siret still counts as empty.
    /// </summary>
    public bool Empty => Name.Length == 0 && OneLineAddress.Length == 0;
}
