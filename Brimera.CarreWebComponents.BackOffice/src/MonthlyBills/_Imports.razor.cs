/*
 * Gathers the namespaces for the MonthlyBills components. It declares an authorization-required
 * class that receives, by property injection, a localizer keyed on MonthlyBillsText and the
 * establishment currency, in the same way as the Mail folder's counterpart.
 */
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
using Brimera.ApplicationObjects;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.HtmlRendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.Extensions.Localization;
#pragma warning disable 1591

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills
{
    /// <summary>
    /// Access requires an authenticated user.
    /// </summary>
    [Authorize]
    public class _Imports
    {
        protected void Execute() {}
        /// <summary>
        /// Resolves strings from the resource set named by MonthlyBillsText.
        /// </summary>
        [Inject] private IStringLocalizer<MonthlyBillsText> L { get; set; }
        [Inject] private EstablishmentCurrency Currency { get; set; }

    }
}
