using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

/// <summary>Un bandeau d'état : le libellé et son détail, suivis de la pastille de couleur. Il reprend les classes
/// de la page (<c>st-status</c>, <c>st-small</c>, <c>st-dot</c>).</summary>
[Authorize]
public partial class StockStatus : ComponentBase
{
    /// <summary>
    /// Label and Detail may be null. Their divs still render empty, so the dot stays on the right
    /// because of the space-between layout.
    /// </summary>
    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public string? Detail { get; set; }

    /// <summary>La couleur CSS du fond de la pastille. Par défaut la pastille n'a pas de fond.</summary>
    [Parameter]
    public string Color { get; set; } = "Transparent";

    [Inject]
    private IStringLocalizer<StockText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
