/*
 * Declares a Blazor component, reachable only by authorized users, that takes a required
 * ProductLine parameter and receives a StockText localizer and the establishment currency by
 * injection.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public partial class ProductStockDialog : ComponentBase
{
    /// <summary>Produit dont on affiche la fiche stock (lignes de l'onglet Liste du catalogue).</summary>
    [Parameter, EditorRequired] public ProductLine Product { get; set; } = default!;

    #region Services

    /// <summary>
    /// The framework sets injected properties after construction, so they are unavailable in the
    /// constructor.
    /// </summary>
    [Inject] private IStringLocalizer<StockText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    #endregion
}
