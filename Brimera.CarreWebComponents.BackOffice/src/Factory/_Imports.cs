/*
 * Gives every file in the Factory area the same global usings. It also declares an
 * [Authorize]-marked class whose injected properties hold the FactoryText localizer and the
 * establishment currency.
 */
global using Brimera.ApplicationObjects;
global using Brimera.CarreWebComponents.BackOffice.Factory.Resources;
global using Brimera.CarreWebComponents.Services;
global using Brimera.Objects;
global using Brimera.Objects.Services.ApiServices;
global using Brimera.TechnicalServices;
global using Microsoft.AspNetCore.Authorization;
global using Microsoft.AspNetCore.Components;
global using Microsoft.Extensions.Localization;
global using MudBlazor;
global using System.Globalization;

namespace Brimera.CarreWebComponents.BackOffice.Factory;

[Authorize]
public class _Imports
{
    protected void Execute()
    {
    }

    [Inject] private IStringLocalizer<FactoryText> L { get; set; } = null!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
}
