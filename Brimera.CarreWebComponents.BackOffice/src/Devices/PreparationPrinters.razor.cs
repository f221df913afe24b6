using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Products;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    [Authorize]
    [Route("/settings/preparation-printers")]
    public partial class PreparationPrinters : ComponentBase
    {
    }
}
