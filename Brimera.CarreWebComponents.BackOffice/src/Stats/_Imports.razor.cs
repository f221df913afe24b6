using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Shared scope of the Stats components: they require an authorized user and inject the
/// <c>L</c> stats localizer and the establishment's <c>Currency</c>.</summary>
[Authorize]
public class _Imports
{
    /// <summary>
    /// These mirror the injections on VigilanceTile, where L and Currency are used.
    /// </summary>
    [Inject] private IStringLocalizer<StatsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    protected void Execute() { }
}
