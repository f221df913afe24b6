/*
 * Component base carrying [Authorize] that injects the Bills string localizer and establishment
 * currency as private members and has no further logic.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Bills;

[Authorize]
public class _Imports
{
    [Inject] private IStringLocalizer<BillsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
}
