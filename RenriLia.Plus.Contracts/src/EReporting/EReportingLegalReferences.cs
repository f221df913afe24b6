/*
 * Holds four legal statements as compile-time string constants, each built by concatenating
 * literals so views can show them verbatim.
 */
namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>
/// The texts of law, carried as data so views and documents show them as
/// informative statements rather than solicitations.
/// </summary>
public static class EReportingLegalReferences
{
    /// <summary>
    /// Concatenating const literals is done at compile time, so this stays one constant usable
    /// anywhere a constant is required.
    /// </summary>
    public const string Obligation =
        "Article 290 du code général des impôts : les ventes aux particuliers sont"
        + " déclarées à l'administration fiscale, par l'intermédiaire d'une"
        + " plateforme agréée.";

    public const string Calendar =
        "Article 91 de la loi de finances pour 2024 : l'obligation s'applique aux"
        + " petites et moyennes entreprises et aux micro-entreprises le"
        + " 1er septembre 2027.";

    /// <summary>
    /// The leading space in each continuation literal keeps words separated once the pieces are
    /// joined.
    /// </summary>
    public const string FirstOffenceTolerance =
        "Article 1788 D du code général des impôts : aucune amende pour une"
        + " première infraction, sur l'année en cours et les trois précédentes,"
        + " lorsqu'elle est réparée spontanément ou dans les trente jours suivant"
        + " une première demande de l'administration.";

    /// <summary>
    /// Unlike the other three, this text cites no article, only the administration's
    /// specifications.
    /// </summary>
    public const string Rectification =
        "Les spécifications de l'administration fiscale prévoient la déclaration"
        + " rectificative : elle annule et remplace la précédente pour la période.";
}
