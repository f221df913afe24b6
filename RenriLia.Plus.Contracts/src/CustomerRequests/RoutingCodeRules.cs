using System.Linq;

namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Validation of a routing code (code service) on an invoice addressed to a
/// company.
/// </summary>
public static class RoutingCodeRules
{
    /// <summary>
    /// Length limit applies after trimming, so surrounding spaces do not count toward the 100
    /// characters.
    /// </summary>
    public const int MaxLength = 100;
    public const int SiretLength = 14;

    /// <summary>Scheme identifier used with the routing code.</summary>
    public const string SchemeId = "0224";

    /// <summary>
    /// Messages are bilingual, French first then English, separated by " / ".
    /// </summary>
    public const string InvalidMessage =
        "Code de routage invalide : 100 caractères au plus, lettres sans accent, chiffres, tiret et tiret bas uniquement. / "
        + "Invalid routing code: at most 100 characters, unaccented letters, digits, hyphen and underscore only.";

    public const string SiretRequiredMessage =
        "Un code de routage exige le SIRET (14 chiffres) de l'entreprise destinataire. / "
        + "A routing code requires the recipient company's SIRET (14 digits).";

    public const string CompanyOnlyMessage =
        "Le code de routage ne concerne que la facture adressée à une société. / "
        + "The routing code only applies to an invoice addressed to a company.";

    /// <summary>Null for an empty value; the trimmed value otherwise.</summary>
    public static string? Normalize(string? raw)
        => string.IsNullOrWhiteSpace(raw) ? null : raw.Trim();

    /// <summary>
    /// An empty or whitespace-only code counts as valid because the code is optional; only a
    /// present code must meet the length and character rules.
    /// </summary>
    public static bool IsValid(string? raw)
    {
        var code = Normalize(raw);

        return code is null
            || (code.Length <= MaxLength
                && code.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '_'));
    }

    /// <summary>
    /// Whitespace is ignored in both the count and the character check, so "123 456 789 00012"
    /// passes while 13 digits or any letter fail; null or empty returns false.
    /// </summary>
    public static bool HasSiret(string? siret)
        => siret is not null
            && siret.Count(c => !char.IsWhiteSpace(c)) == SiretLength
            && siret.All(c => char.IsAsciiDigit(c) || char.IsWhiteSpace(c));

    /// <summary>True only where the rule applies: invoice, company.</summary>
    public static bool Applies(string? requestType, bool isIndividual)
        => requestType == nameof(CustomerRequestType.Invoice) && !isIndividual;
}
