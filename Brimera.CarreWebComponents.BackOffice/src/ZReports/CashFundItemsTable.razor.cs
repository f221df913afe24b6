using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Tableau des lignes de détail d'une caisse (ventes, apports, prélèvements, écarts, initiale), au
/// format empilé : un tableau par ligne dans le dialogue, cartes sur mobile. Partagé entre la fiche
/// de la caisse, sa boîte de dialogue et le journal des caisses.
/// </summary>
[Authorize]
public partial class CashFundItemsTable
{
    #region Services

    [Inject] private IStringLocalizer<ZReportsText> L { get; set; } = default!;

    /// <summary>
    /// Used for each amount and the footer sum, where a null value counts as zero.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    #endregion

    /// <summary>
    /// The caller owns the list; the footer count and total follow exactly the rows passed in, so a
    /// filtered list gives filtered totals.
    /// </summary>
    [Parameter, EditorRequired] public IReadOnlyList<CashFundItem> Items { get; set; } = Array.Empty<CashFundItem>();
}
