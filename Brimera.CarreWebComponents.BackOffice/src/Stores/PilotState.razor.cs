using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>État en ligne ou hors ligne affiché dans un en-tête, pastille colorée et libellé « Online »/« Offline » localisé.</summary>
[Authorize]
public partial class PilotState : ComponentBase
{
    /// <summary>
    /// Required by the editor. True gives the success-coloured dot and "Online"; false gives the
    /// warning-coloured dot and "Offline".
    /// </summary>
    [Parameter, EditorRequired]
    public bool Online { get; set; }

    /// <summary>
    /// Supplies the "Online" and "Offline" labels from the StoresText resources.
    /// </summary>
    [Inject]
    private IStringLocalizer<StoresText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
