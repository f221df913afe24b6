/*
 * Global using directives bring these namespaces into scope for every file of the project,
 * alongside the file-local usings below. The _Imports class carries Authorize and injects a
 * localizer keyed on DevicesText and the EstablishmentCurrency. It declares no methods, so nothing
 * in it reads these properties.
 */
global using System.Linq;
global using System.Net.Http;
global using System.Net.Http.Json;
global using Microsoft.AspNetCore.Components.Authorization;
global using Microsoft.AspNetCore.Components.Forms;
global using Microsoft.AspNetCore.Components.Routing;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.AspNetCore.Components.Web.Virtualization;
global using Microsoft.Extensions.Localization;
global using Microsoft.JSInterop;
global using static Microsoft.AspNetCore.Components.Web.RenderMode;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
public class _Imports
{
   [Inject] private IStringLocalizer<DevicesText> L { get; set; } = null!;
   [Inject] private EstablishmentCurrency Currency { get; set; } = null!;
}
