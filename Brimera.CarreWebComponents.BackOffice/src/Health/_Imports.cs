/*
 * Declares, for the health folder's namespace, an authorized class with the same injected
 * localizer and currency that HealthStatus uses, plus the usual set of imports.
 */
using Brimera.Blazor.Core;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Health.Resources;
using Brimera.ApplicationObjects;

namespace Brimera.CarreWebComponents.BackOffice.Health;

[Authorize]
public class _Imports
{
    [Inject]
    private IStringLocalizer<HealthText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;
}
