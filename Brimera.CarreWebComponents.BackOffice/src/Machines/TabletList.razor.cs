/*
 * Renders the tablet settings page, open to authorized users only, entirely through a single
 * DeviceManager component that receives the tablet type code; the page builds no other markup and
 * holds no state of its own.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

[Authorize]
[Route("/settings/tablets")]
public class TabletList : ComponentBase
{
    [Inject] IStringLocalizer<MachinesText> L { get; set; } = null!;
    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DeviceManager>(0);
        builder.AddComponentParameter(1, "DeviceTypeCode", DeviceType.Tab.Code);
        builder.CloseComponent();
    }
}
