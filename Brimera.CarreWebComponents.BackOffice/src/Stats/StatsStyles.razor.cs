using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using S = Brimera.CarreWebComponents.BackOffice.Stats.Resources.StatsText;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Styles des tableaux de bord (StatsBoard*), rendus en un seul bloc style.</summary>
[Authorize]
public partial class StatsStyles : ComponentBase
{
    /// <summary>
    /// This sheet applies globally, so any class renamed in the markup must also be renamed here.
    /// </summary>
    [Inject] IStringLocalizer<S> L { get; set; }

    [Inject] Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; }
}
