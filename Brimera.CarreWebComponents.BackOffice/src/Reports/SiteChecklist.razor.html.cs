/*
 * Declares an authorized class with an empty Execute method and injected report localizer and
 * establishment currency properties of the same types as the checklist component's.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Reports.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

[Authorize]
public class _Imports
{
    protected void Execute()
    {
    }

    [Inject] private IStringLocalizer<ReportsText> L { get; set; } = null!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
}
