/*
 * Marks the TimeTracking components as requiring authorization and injects the localizer and
 * establishment currency that they use; Execute has an empty body.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking
{
    [Authorize]
    public class _Imports
    {
        [Inject] private IStringLocalizer<TimeTrackingText> L { get; set; } = null!;

        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        protected void Execute() {}
    }
}
