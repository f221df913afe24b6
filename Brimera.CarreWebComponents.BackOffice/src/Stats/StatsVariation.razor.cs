using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using S = Brimera.CarreWebComponents.BackOffice.Stats.Resources.StatsText;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Variation d'une figure contre une valeur de référence : libellé puis pilule colorée. Montant (Amount) : l'écart en valeur absolue, fléché par son signe ; pourcentage : l'écart en points ;
/// sinon la variation relative. Valeur absente : N/A grisé.</summary>
[Authorize]
public partial class StatsVariation : ComponentBase
{
    /// <summary>
    /// An empty label renders no key span.
    /// </summary>
    [Parameter] public string Label { get; set; } = "";

    /// <summary>Variation relative à la référence ; nul si la référence est nulle ou absente.</summary>
    [Parameter] public decimal? Variation { get; set; }

    /// <summary>La pilule affiche l'écart brut (Difference) en montant plutôt qu'une variation.</summary>
    [Parameter] public bool Amount { get; set; }

    /// <summary>
    /// Difference is the amount shown in Amount mode and the gap in points for percentages.
    /// Otherwise it is passed to StatFormat.Gap. When it is null, the first two displays show N/A.
    /// </summary>
    [Parameter] public decimal? Difference { get; set; }

    /// <summary>
    /// Sets the colour for percent and relative pills only. In Amount mode the colour comes from
    /// Better instead.
    /// </summary>
    [Parameter] public bool UpIsGood { get; set; } = true;

    /// <summary>Unité accolée à un montant.</summary>
    [Parameter] public string Unit { get; set; }

    /// <summary>Nature de la figure ; un pourcentage s'exprime en points d'écart, à une décimale.</summary>
    [Parameter] public StatsFigureKind Kind { get; set; }

    /// <summary>Couleur de la pilule d'un montant : vrai vert, faux rouge, nul neutre.</summary>
    [Parameter] public bool? Better { get; set; }

    [Inject] IStringLocalizer<S> L { get; set; }

    [Inject] Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; }
}
