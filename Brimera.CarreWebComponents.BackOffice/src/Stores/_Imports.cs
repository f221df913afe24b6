/*
 * A class marked with an authorization requirement that holds two injected properties: the Stores
 * string localizer and the establishment currency.
 */
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.ApplicationObjects;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Authorization;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

[Authorize]
public class _Imports
{
    [Microsoft.AspNetCore.Components.Inject]
    private IStringLocalizer<StoresText> L { get; set; } = null!;

    [Microsoft.AspNetCore.Components.Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;
}
