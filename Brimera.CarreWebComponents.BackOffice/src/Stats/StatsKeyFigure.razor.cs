using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using S = Brimera.CarreWebComponents.BackOffice.Stats.Resources.StatsText;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Chiffre clé des tableaux de bord : la valeur et son unité, mises en regard de la période précédente et de l'an passé ; une valeur absente estompe la tuile.</summary>
[Authorize]
public partial class StatsKeyFigure : ComponentBase
{
    /// <summary>
    /// A Figure with no Value mutes the tile. Each variation also receives Difference, which the
    /// percent and amount displays use.
    /// </summary>
    [Parameter, EditorRequired] public StatsFigure Figure { get; set; }

    /// <summary>Libellé de la mise en regard avec la période précédente.</summary>
    [Parameter, EditorRequired] public string PreviousLabel { get; set; } = "";

    /// <summary>Contenu rendu sous les deux variations.</summary>
    [Parameter] public RenderFragment Extra { get; set; }

    /// <summary>
    /// Gives the last-year label for the second comparison.
    /// </summary>
    [Inject] IStringLocalizer<S> L { get; set; }

    [Inject] Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; }
}
