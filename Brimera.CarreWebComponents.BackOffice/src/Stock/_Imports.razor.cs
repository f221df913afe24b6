/*
 * Gives the Stock namespace's _Imports class an injected stock-text localizer and the
 * establishment currency, and marks it as requiring authorization.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public class _Imports
{
    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;
}
