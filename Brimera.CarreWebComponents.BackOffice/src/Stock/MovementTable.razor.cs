using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stock;

[Authorize]
public partial class MovementTable : ComponentBase
{
    /// <summary>Chargement en cours (affiche un indicateur).</summary>
    [Parameter] public bool Loading { get; set; }

    /// <summary>Les mouvements à afficher.</summary>
    [Parameter, EditorRequired] public IEnumerable<ProductStockMovementLine> Movements { get; set; } = [];

    /// <summary>Afficher les colonnes Produit + taille/couleur (désactivé quand la table est déjà filtrée par produit).</summary>
    [Parameter] public bool ShowProduct { get; set; } = true;

    #region Services

    /// <summary>
    /// Column headers and the DataLabel of each cell use the same keys, so one missing key blanks
    /// both the header and the label shown when rows stack below the Sm breakpoint. PagerInfo and
    /// RowsPerPage only appear once there are more than 100 movements.
    /// </summary>
    [Inject] private IStringLocalizer<StockText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    #endregion
}
