using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using S = Brimera.CarreWebComponents.BackOffice.Stats.Resources.StatsText;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Tableau jour × heure : une cellule par jour de la semaine et par heure, teintée sur sept paliers proportionnels au maximum de la fenêtre.
/// Un clic sur une cellule affiche son libellé (jour, heure, valeur, et la valeur de l'an passé s'il y en a une) au-dessus de la grille ; un second clic l'efface.</summary>
[Authorize]
public partial class StatsHeatmap : ComponentBase
{
    /// <summary>
    /// Shades map to the style classes sb-q1 to sb-q7. Level 0 is kept for cells at or below zero,
    /// so the legend draws 1 to Levels only.
    /// </summary>
    const int Levels = 7;

    /// <summary>Cellule retenue (jour, heure), décrite au-dessus de la grille ; un second clic sur la même cellule la libère.</summary>
    (int Day, int Hour)? _Selected;

    /// <summary>Icône MudBlazor facultative de l'en-tête.</summary>
    [Parameter] public string Icon { get; set; }

    /// <summary>
    /// Current and LastYear are indexed [day][hour]. Day follows StatsBoardSeries.Week and hour
    /// follows the positions in Hours, so both grids must have that shape.
    /// </summary>
    [Parameter, EditorRequired] public StatsHeat Heat { get; set; }

    /// <summary>Contrôles rendus dans l'en-tête de la carte ; leurs clics ne remontent pas.</summary>
    [Parameter] public RenderFragment Tools { get; set; }

    [Parameter, EditorRequired] public string Title { get; set; } = "";

    [Parameter] public string Unit { get; set; } = "";

    [Parameter] public string EmptyText { get; set; } = "";

    [Parameter] public string CompareLabel { get; set; }

    [Parameter] public string Badge { get; set; }

    [Parameter] public string Note { get; set; }

    [Inject] IStringLocalizer<S> L { get; set; }

    [Inject] Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// DefaultIfEmpty makes an empty grid give 0 instead of throwing. The value is recomputed on
    /// every call.
    /// </summary>
    decimal Max => Heat.Current.SelectMany(row => row).DefaultIfEmpty().Max();

    /// <summary>
    /// Example: with Max 40, a value of 13 gives 13 / 40 × 7 = 2.275, which rounds up to level 3.
    /// The clamp keeps any positive value at level 1 or higher.
    /// </summary>
    int Level(decimal value) => value <= 0 || Max <= 0 ? 0 : Math.Clamp((int)Math.Ceiling(value / Max * Levels), 1, Levels);

    string Describe(int day, int hour)
    {
        // The hour shown is the value in Hours at that index, not the index itself.
        var text = $"{CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(StatsBoardSeries.Week[day])} {Heat.Hours[hour]:00} h : {Heat.Current[day][hour].ToString("0.#", CultureInfo.CurrentCulture)} {Unit}";
        // LastYear is read at the same indices as Current.
        return Heat.LastYear is null ? text : $"{text} · {CompareLabel} : {Heat.LastYear[day][hour].ToString("0.#", CultureInfo.CurrentCulture)}";
    }
}
