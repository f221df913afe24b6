/*
 * Gathers the namespaces for the Quotations area and declares a class marked [Authorize]. Its
 * injected properties supply the quotations localizer as L and the establishment currency, and
 * both hold default! until injection assigns them.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.ApplicationObjects;

namespace Brimera.CarreWebComponents.BackOffice.Quotations;

[Authorize]
public class _Imports
{
    [Inject] IStringLocalizer<QuotationsText> L { get; set; } = default!;
    [Inject] EstablishmentCurrency Currency { get; set; } = default!;
}
