/*
 * Gathers the namespaces used by the Mail components. It declares an authorization-required class
 * that receives, by property injection, a localizer keyed on MailText and the establishment
 * currency.
 */
using Brimera.CarreWebComponents.BackOffice.Mail.Resources;
using Brimera.ApplicationObjects;
using MudBlazor;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Mail;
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

namespace Brimera.CarreWebComponents.BackOffice.Mail;

/// <summary>
/// Requires an authenticated user, like MailAttachmentDialog.
/// </summary>
[Authorize]
public class _Imports
{
    protected void Execute() {}
    /// <summary>
    /// Resolves strings from the resource set named by MailText.
    /// </summary>
    [Inject] private IStringLocalizer<MailText> L { get; set; }
    [Inject] private EstablishmentCurrency Currency { get; set; }
}
