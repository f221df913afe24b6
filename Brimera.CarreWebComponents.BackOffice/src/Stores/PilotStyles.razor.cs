using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>
/// Feuille de styles partagée des pages de pilotage (<c>&lt;div class="pv"&gt;</c>) :
/// cartes sans bordure reposant sur le fond, bandeau d'en-tête (<c>.pv-head</c>),
/// état en ligne ou hors ligne (<c>.pv-state</c>, couleurs succès et avertissement du thème),
/// lignes de valeurs (<c>.pv-row</c>) et tuiles chiffrées des statistiques.
/// </summary>
[Authorize]
public partial class PilotStyles : ComponentBase
{
    /// <summary>
    /// The markup is only a style block. Most rules are scoped under div.pv and apply only inside
    /// an element with class "pv".
    /// </summary>
    [Inject]
    private IStringLocalizer<StoresText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
