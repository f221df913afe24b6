/*
 * Holds only two injected services, the stock text localizer and the establishment currency. The
 * class has no state or logic of its own.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public partial class StockStyles : ComponentBase
{
    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
