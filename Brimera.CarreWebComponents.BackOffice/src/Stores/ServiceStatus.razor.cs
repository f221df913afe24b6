using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Stores;
/// <summary>
/// Page d'état des services : un en-tête avec bouton de retour, puis la disponibilité de l'application
/// (<see cref="ApplicationAvailability"/>).
/// </summary>
[Authorize]
public partial class ServiceStatus : ComponentBase
{
    /// <summary>
    /// Passed to BackOfficeNavigation.BackAsync when the header's back button is clicked.
    /// </summary>
    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = default!;

    /// <summary>
    /// Provides "ServiceStatusTitle", which is used for both the browser tab title and the page
    /// header, and the "Back" button label.
    /// </summary>
    [Inject]
    private IStringLocalizer<StoresText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
