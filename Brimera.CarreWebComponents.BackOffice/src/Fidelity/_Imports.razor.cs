/*
 * Carries the Authorize attribute and injects the Fidelity text localizer and the establishment
 * currency; Execute has an empty body and nothing here holds state.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Fidelity.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Fidelity;

[Authorize]
public class _Imports
{
    protected void Execute()
    {
    }

    [Inject]
    private IStringLocalizer<FidelityText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
