using Brimera.Objects;
using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Source relationnelle d'un pivot : une ou plusieurs caisses — un jeu de données par séquence.
/// Les jeux partagent la même forme (champs nommés dans <see cref="IPivotRow"/>).
/// </summary>
public sealed record PivotSource(
    string Array,
    IReadOnlyList<PivotField> Dimensions,
    IReadOnlyList<PivotField> Measures,
    IReadOnlyList<PivotField> Columns,
    IReadOnlyList<PivotOrigin> Origins = null)
{
    /// <summary>
    /// Les caisses du jeu : les jeux confondus de plusieurs séquences en font plusieurs, qui
    /// s'enchaînent ; sans origine, une seule entrée vide, lue dans la caisse déclarée à la source.
    /// </summary>
    public IReadOnlyList<PivotOrigin> Arrays => Origins?.Count > 0 ? Origins.ToArray() : [null];

    /// <summary>Même source, sans les convives : quand des lignes agrégées n'en portent pas.</summary>
    public PivotSource WithoutGuests() => this with
    {
        Measures = Measures.Where(field => field.Key != "TotalGuestCount").ToArray(),
        Columns = Columns.Where(field => field.Key != "TotalGuestCount").ToArray(),
    };
}

/// <summary>
/// Une caisse interrogée pour un pivot : les jeux confondus de plusieurs séquences en interrogent
/// plusieurs — une ligne porte alors le libellé de la caisse d'où elle vient.
/// </summary>
public sealed record PivotOrigin(string Array, string LabelKey);

/// <summary>
/// <paramref name="Error"/> porte la cause d'un échec de lecture ;
/// <paramref name="PeriodTooLong"/> signale une période au-delà du plafond ;
/// <paramref name="TooManyRows"/> signale un chargement mois par mois abandonné faute de place.
/// </summary>
public sealed record PivotLoad(PivotRows Data, string Error, bool PeriodTooLong = false, bool TooManyRows = false)
{
    /// <summary>
    /// Any load that carries rows counts as a success, even with an empty list; a null Data means
    /// failure, with the cause in Error or one of the two flags.
    /// </summary>
    public bool IsSuccess => Data != null;
}
