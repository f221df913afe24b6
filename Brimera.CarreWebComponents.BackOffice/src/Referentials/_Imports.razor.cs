using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials
{
    [Authorize]
    public partial class _Imports
    {
    }
}
